using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers for the start scene; scene names must match the build settings.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public void Verse()
    {
        // Same select scene the rematch button loads.
        SceneManager.LoadScene("VerseSelect");
    }

    public void Training()
    {
        SceneManager.LoadScene("TrainingSelect");
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
