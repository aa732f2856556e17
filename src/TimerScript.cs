using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-question countdown. When it runs out it marks the answer wrong and returns to the battle
/// scene.
/// </summary>
public class TimerScript : MonoBehaviour
{
    public Text timerText;  // Reference to the Timer UI Text
    private float timerDuration = 90f;  // Total timer duration in seconds
    private bool timerRunning;
    /// <summary>
    /// A separate static from TyperWhileLoop.isCorrect; the timer only ever sets this one to 0.
    /// </summary>
    public static int isCorrect;

    // Start is called before the first frame update
    void Start()
    {
        StartTimer();
    }

    // Update is called once per frame
    public void Update()
    {

    }

    void StartTimer()
    {
        timerRunning = true;
        StartCoroutine(TimerCountdown());
    }

    IEnumerator TimerCountdown()
    {
        float timeLeft = timerDuration;

        // Counts whole seconds: 90 ticks of WaitForSeconds(1), showing 90 down to 1 and never 0.
        while (timeLeft > 0)
        {
            // Display the remaining time
            timerText.color = Color.white;
            timerText.text = $"Time Left: {timeLeft:F0}s";
            yield return new WaitForSeconds(1f);  // Wait for 1 second
            timeLeft -= 1f;  // Decrement the time left
        }

        timerRunning = false;
        timerText.text = "Time's up!";

        // Expiry counts as an incorrect answer before the scene switch.
        isCorrect = 0;

        SceneManager.LoadScene("BattleScene");
    }
}
