/*
 * Each frame copies both players' health into the text labels. When either is at zero or below, it
 * freezes time and shows the result screen with the winner. MainMenu and Rematch load other
 * scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameDirector : MonoBehaviour
{
    public Player1Con player1;
    public Player2Con player2;
    public Text player1Health;
    public Text player2Health;
    public GameObject screen;
    public Text win;


    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        player1Health.text= player1.health.ToString();
        player2Health.text= player2.health.ToString();

        if(player1.health <= 0)
        {
            Time.timeScale = 0;
            screen.SetActive(true);
            win.text = "Player 2 Wins";

        }
        
        // This is checked second, so if both fall to zero in one frame the text ends as Player 1
        // Wins.
        if (player2.health <= 0)
        {
            Time.timeScale = 0;
            screen.SetActive(true);
            win.text = "Player 1 Wins";

        }

    }

    public void MainMenu()
    {
        SceneManager.LoadScene("StartMenu");
    }

    public void Rematch()
    {
        SceneManager.LoadScene("VerseSelect");
    }

}
