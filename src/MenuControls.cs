/*
 * Runs the character select screen. Each select method records one player's choice as a number, a
 * label and a preview sprite. Verse copies both numbers and preview sprites into the static
 * CharterData before loading the Arena scene, where the player controllers read them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuControls : MonoBehaviour
{
    public Sprite char1;
    public Sprite char2;
    public Sprite char3;
    public Sprite char4;

    public Text player1Text;
    public Image image1;
    /// <summary>
    /// Starts at 1, so a player who never presses a select button still sends 1; the preview image
    /// keeps the sprite set in the scene.
    /// </summary>
    public int player1Selected = 1;
    
    public Text player2Text;
    public Image image2;
    public int player2Selected = 1;

    public void Back()
    {
        // Loads the scene one slot earlier in the build list, so reordering scenes changes where
        // Back leads.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex -1);
    }

    public void Verse()
    {
        CharterData.player1ID = player1Selected;
        CharterData.player2ID = player2Selected;
        CharterData.player1sprite = image1.sprite;
        CharterData.player2sprite = image2.sprite;
        SceneManager.LoadScene("Arena");
    }

    public void Player1Char1Select()
    {
        player1Selected = 1;
        player1Text.text = "1";
        image1.sprite = char1;
    }
    public void Player1Char2Select()
    {
        player1Selected = 2;
        player1Text.text = "2";
        image1.sprite = char2;
    }
    public void Player1Char3Select()
    {
        player1Selected = 3;
        player1Text.text = "3";
        image1.sprite = char3;
    }
    public void Player1Char4Select()
    {
        player1Selected = 4;
        player1Text.text = "4";
        image1.sprite = char4;
    }

    public void Player2Char1Select()
    {
        player2Selected = 1;
        player2Text.text = "1";
        image2.sprite = char1;
    }
    public void Player2Char2Select()
    {
        player2Selected = 2;
        player2Text.text = "2";
        image2.sprite = char2;
    }
    public void Player2Char3Select()
    {
        player2Selected = 3;
        player2Text.text = "3";
        image2.sprite = char3;
    }
    public void Player2Char4Select()
    {
        player2Selected = 4;
        player2Text.text = "4";
        image2.sprite = char4;
    }

    // Start is called before the first frame update
    void Start()
    {
        // timeScale survives scene loads, so this clears the 0 left by a finished match before the
        // next one starts.
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
