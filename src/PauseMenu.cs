using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Escape toggles between pause and play by freezing time.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads.
    /// </summary>
    public static bool Paused = false;
    public GameObject pauseMenuUI;
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Paused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

    }

    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        Paused = false;
    }

    void Pause()
    {
        pauseMenuUI.SetActive(true);
        // Zero timeScale stops FixedUpdate, which freezes movement, cooldowns and bullet
        // lifetimes.
        Time.timeScale = 0f;
        Paused = true;
    }

    public void LoadMenu()
    {
        // The scene change happens after this method ends, so the reset below still applies.
        SceneManager.LoadScene("StartMenu");
        // Keeps time running in the next scene, and the next match starts unpaused.
        Time.timeScale = 1f;
        Paused = false;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
