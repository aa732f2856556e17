/*
 * Escape toggles between two states. Pause shows the panel and sets the time scale to zero,
 * Continue hides the panel and sets it back to one, and the static isPaused flag records which is
 * active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public GameObject PausePanel;
    public static bool isPaused;


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.Debug.Log("Escape key pressed");
            if (isPaused)
            {
                Continue();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Pause()
    {
        UnityEngine.Debug.Log("Game Paused");
        PausePanel.SetActive(true);
        Time.timeScale = 0f;
        isPaused = true;
    }

    public void Continue()
    {
        UnityEngine.Debug.Log("Game Continued");
        PausePanel.SetActive(false);
        Time.timeScale = 1f;
        isPaused = false;
    }

    public void LoadMenu()
    {
        UnityEngine.Debug.Log("Loading Main Menu");
        // Time scale is global and outlives scene loads, so it is reset to one before the main
        // menu loads.
        Continue();
        SceneManager.LoadScene("MainMenueScene");
    }
}
