/*
 * Runs a timed typing quiz of five Java questions. Each frame, Update appends keystrokes to
 * typedCode, and Enter submits them to ValidateCode. There, a case-insensitive regular expression
 * chosen by the static question index decides the result. A correct answer or a 90-second timeout
 * advances the index modulo 5. When DialogueTrigger.npcHIT is "NPC", either one loads BattleScene;
 * otherwise the next prompt is shown in place and the countdown restarts. The index is static, so
 * it carries over between scene loads until resetCurrentQuestionIndex sets it back to 0.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Typer : MonoBehaviour
{
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;
    public Text timerText;

    private string typedCode = string.Empty;
    private bool isCodeComplete = false;
    /// <summary>
    /// Static, so the question reached survives the load of BattleScene and the next Typer
    /// continues from it; it cycles from 0 to 4.
    /// </summary>
    private static int currentQuestionIndex = 0;
    private bool inputEnabled = true;
    /// <summary>
    /// Set to 1 on a correct answer and back to 0 in Start and resetIsCorrect; as a static field it
    /// keeps its value across the scene load that a correct answer triggers.
    /// </summary>
    public static int isCorrect = 0;
    private bool timerRunning = false;
    /// <summary>
    /// Length of each question's countdown in seconds. TimerCountdown subtracts one per second, so
    /// the text reads 90s down to 1s before time runs out.
    /// </summary>
    private float timerDuration = 90f;

    public static void resetIsCorrect()
    {
        isCorrect = 0;
    }

    public static void resetCurrentQuestionIndex()
    {
        currentQuestionIndex = 0;
    }

    /// <summary>
    /// isCorrect is cleared on every scene start, so a 1 from an earlier round does not carry into
    /// this one. A question and timer are only set up when npcHIT is "NPC"; for any other value the
    /// prompt text is left as it was.
    /// </summary>
    void Start()
    {
        isCorrect = 0;
        UpdateSkipDisplay();

        if (DialogueTrigger.npcHIT == "NPC")
        {
            SetCurrentCode();
        }
    }

    /// <summary>
    /// Shows the prompt for the current static index, clears the player's input and feedback
    /// fields, and restarts the countdown, so every question shown gets a full 90 seconds.
    /// </summary>
    private void SetCurrentCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentQuestion(currentQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedCode = string.Empty;
        ResetTimer();
    }

    private void ResetTimer()
    {
        // Stops the countdown already running, so each question has one.
        timerRunning = false;
        StopAllCoroutines();
        StartTimer();
    }

    private void StartTimer()
    {
        timerRunning = true;
        StartCoroutine(TimerCountdown());
    }

    /// <summary>
    /// Coroutine that redraws the timer once a second. With 90 seconds the loop runs 90 times,
    /// showing 90 to 1 with F0 formatting, and then treats the timeout as a skip, which advances
    /// the question.
    /// </summary>
    private System.Collections.IEnumerator TimerCountdown()
    {
        float timeLeft = timerDuration;
        while (timeLeft > 0)
        {
            timerText.color = Color.white;
            timerText.text = $"Time Left: {timeLeft:F0}s";
            yield return new WaitForSeconds(1);
            timeLeft -= 1;
        }
        timerRunning = false;
        timerText.text = "Time's up!";
        OnSkipButtonClick(); // Skip to the next question if time runs out
    }

    /// <summary>
    /// Maps the index to the question text; only 0 to 4 have text, and callers keep the index in
    /// that range by taking it modulo 5.
    /// </summary>
    public string GetPromptForCurrentQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Create a Java code that will print 'FIREBALL' one time.\nExample:\npublic class Main {\n    public static void main(String[] args) {\n        // your code here\n    }\n}";
            case 1:
                return "Analyze the code and input the outcome:\nclass Food {\n    public static void main(String[] args) {\n        String veggie = \"Broccoli\";\n        String junkfood = \"Chips\";\n        System.out.println(veggie);\n    }\n}\nWhat is the output of the code?";
            case 2:
                return "Complete the code:\nclass Meet {\n    public static void main(String[] args) {\n        String name = \"Jhonny\";\n        String greetings = \"Hello\";\n\n        System.out.println(________ + \" my name is \" + _______);\n    }\n}\nType the whole System.out.println(...) statement.";
            case 3:
                return "Analyze the code and input the outcome:\nClass printed {\n    public static void main(String[] args) {\n        String Printer = \"Black Printer\";\n        String Printer2 = \"Big Printer\";\n        System.out.println(\" The \" + printer2 + \" does not have any ink left \");\n    }\n}\nWhat is the output of the code?";
            case 4:
                return "Fill in the missing code:\nClass printed {\n    public static void main(String[] args) {\n        String person1 = \"Juan\";\n        String person2 = \"Mateo\";\n        System.out.println(\"Hello I am \" + _______ + \" and this is \" + _______);\n    }\n}\nFill the blank what is the missing code";
            default:
                Debug.Log("Unknown question index.");
                return "Unknown question.";
        }
    }

    /// <summary>
    /// Runs on Enter. It echoes the typed text, then checks it against the current question's
    /// pattern. On success the index is advanced before the scene is loaded, so the battle round
    /// that follows and the next Typer see the next question.
    /// </summary>
    private void UpdateCodeOutput()
    {
        playerInputOutput.text = typedCode;

        if (ValidateCode(typedCode, currentQuestionIndex))
        {
            isCodeComplete = true;
            sample.text = "Successful!";
            currentQuestionIndex = (currentQuestionIndex + 1) % 5;
            isCorrect = 1;
            timerRunning = false;
            // In the NPC case isCodeComplete stays true, so Update stops reading keys until the
            // scene change takes effect; otherwise the next question is loaded in place and input
            // reopens.
            if (DialogueTrigger.npcHIT == "NPC")
            {
                SceneManager.LoadScene("BattleScene");
            }
            else
            {
                ResetAndLoadNextQuestion();
            }
        }
        else
        {
            // An empty submission leaves the feedback text unchanged rather than showing "Keep
            // trying!".
            if (typedCode.Length > 0)
            {
                sample.text = "Keep trying!";
            }
        }
    }

    private void ResetAndLoadNextQuestion()
    {
        typedCode = string.Empty;
        isCodeComplete = false;
        SetCurrentCode();
        inputEnabled = true;
    }

    /// <summary>
    /// Matches the whole answer against the question's pattern with IgnoreCase, so
    /// "system.out.PRINTLN" is accepted the same as the standard casing.
    /// </summary>
    public bool ValidateCode(string typedCode, int questionIndex)
    {
        string regexPattern = GetRegexPatternForQuestion(questionIndex);
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase);
    }

    private string GetRegexPatternForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                // Anchored at both ends, so the input must be the print statement alone, with
                // optional spaces. For example, System.out.print("FIREBALL"); passes, while
                // anything typed before or after it fails.
                return @"^\s*System\.out\.\s*(println|print)\s*\(\s*""FIREBALL""\s*\)\s*;\s*$";
            case 1:
                // veggie holds Broccoli and only veggie is printed, so the whole answer is that
                // one word.
                return @"^\s*Broccoli\s*$";
            case 2:
                // The pattern is written with Greetings, but IgnoreCase lets the prompt's
                // lowercase greetings match. The expected order is greetings, then the literal,
                // then name.
                return @"^\s*System\.out\.\s*(println|print)\s*\(\s*Greetings\s*\+\s*""\s*my\s*name\s*is\s*""\s*\+\s*name\s*\)\s*;\s*$";
            case 3:
                // The prompt prints " The " + printer2 + " does not have any ink left ".
                return @"(?i)^\s*The\s+Big\s+Printer\s+does\s+not\s+have\s+any\s+ink\s+left\s*$";
            case 4:
                // Only the two variable names are expected, separated by whitespace, as in
                // "person1 person2"; the plus signs and quotes are not typed.
                return @"^\s*person1\s+person2\s*$";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Reads keys only while the current answer is not yet accepted, so nothing typed between a
    /// correct answer and the next prompt lands in typedCode.
    /// </summary>
    void Update()
    {
        if (!isCodeComplete && inputEnabled)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    private void CheckInput()
    {
        if (!inputEnabled)
            return;

        // inputString holds the characters typed this frame, so several keys pressed in one frame
        // are appended in order.
        string input = Input.inputString;
        foreach (char letter in input)
        {
            if (letter != '\b' && letter != '\n') // Not backspace or Enter
            {
                EnterLetter(letter.ToString());
            }
        }
        // Enter always submits here. Unlike the other typers, there is no Shift+Enter newline, so
        // answers are single-line.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            SubmitAnswer();
        }
    }

    private void CheckBackspace()
    {
        if (!inputEnabled)
            return;

        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            RemoveLetter();
        }
    }

    private void EnterLetter(string letter)
    {
        typedCode += letter;
        playerInputOutput.text = typedCode;
    }

    /// <summary>
    /// Drops the last character; on an empty answer it does nothing, so Substring never gets a
    /// negative length.
    /// </summary>
    private void RemoveLetter()
    {
        if (typedCode.Length > 0)
        {
            typedCode = typedCode.Substring(0, typedCode.Length - 1);
            playerInputOutput.text = typedCode;
        }
    }

    /// <summary>
    /// Called from the button and from TimerCountdown on timeout. In the NPC case it marks the turn
    /// as skipped before loading BattleScene; otherwise it shows the next prompt, which also
    /// restarts the countdown.
    /// </summary>
    public void OnSkipButtonClick()
    {
        Debug.Log("Skipping turn due to timeout.");
        // No limit, unlike the other typers; after question 4 this returns to question 0.
        currentQuestionIndex = (currentQuestionIndex + 1) % 5;
        if (DialogueTrigger.npcHIT == "NPC")
        {
            BattleSystem.playerSkippedTurn = true;
            SceneManager.LoadScene("BattleScene");
        }
        else
        {
            SetCurrentCode();
        }
        UpdateSkipDisplay();
    }
    private void UpdateSkipDisplay()
    {
    }

    private void SubmitAnswer()
    {
        UpdateCodeOutput();
    }
}
