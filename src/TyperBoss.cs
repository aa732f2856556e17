/*
 * Runs a timed typing challenge of five Java fill-in questions. Update collects keystrokes into a
 * buffer, and Enter without Shift submits it to a per-question regex. A correct answer sets the
 * static isCorrect flag and moves the static question index forward. When DialogueTrigger.npcHIT
 * is "OgreBoss", it also loads "BattleSceneBoss1". A wrong answer is shown with mismatched
 * characters in red against a sample answer. Each prompt starts a 90-second coroutine countdown,
 * and when it runs out a skip is spent the same way the skip button spends one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Collections;
using System.Runtime.CompilerServices;

public class TyperBoss : MonoBehaviour
{
    /// <summary>
    /// Text typed for the current question; SetCurrentBossCode empties it whenever a prompt is
    /// shown.
    /// </summary>
    private string typedBossCode = string.Empty;
    /// <summary>
    /// Static, so it outlives scene reloads. It stays within 0..4 because the skip wraps it with %
    /// 5, a correct answer only increments it below 4, and the reset sets it to 0.
    /// </summary>
    private static int currentBossQuestionIndex = 0;
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    /// <summary>
    /// Receives the green or red-highlighted markup built by ValidateAndHighlightBossInput.
    /// </summary>
    public Text sample;
    public Text timerText;
    /// <summary>
    /// While true, Update stops reading keys. A correct answer sets it, and SetCurrentBossCode
    /// clears it.
    /// </summary>
    private bool isBossCodeComplete;
    /// <summary>
    /// Seconds given per question; TimerCountdown counts down from this in one-second steps.
    /// </summary>
    private float timerDuration = 90f;
    /// <summary>
    /// Set to 1 on a correct answer and back to 0 in Start. It is public and static, so it can be
    /// read without an instance.
    /// </summary>
    public static int isCorrect = 0;
    /// <summary>
    /// Static and spent both by the skip button and by the countdown running out.
    /// </summary>
    private static int remainingSkips = 2;  // Number of skips allowed
    private bool timerRunning;

    /// <summary>
    /// Both fields are static, so this can be called without a TyperBoss instance to return to
    /// question 0 with 2 skips.
    /// </summary>
    public static void resetBossCurrentQuestionIndex()//if player does not win 
    {
        currentBossQuestionIndex = 0; // Reset to the first question
        ResetSkips(); // Reset skips to 2
    }

    /// <summary>
    /// Spends one skip and moves to the next question; the countdown also calls this when time runs
    /// out. With no skips left, the index stays where it is and only a message is shown.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            // Example: index 4 becomes (4 + 1) % 5 = 0, so skipping past the last question starts
            // over.
            currentBossQuestionIndex = (currentBossQuestionIndex + 1) % 5;
            if (DialogueTrigger.npcHIT == "OgreBoss")
            {
                // Tells the battle scene that this turn was skipped before that scene is loaded.
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleSceneBoss1");
            }
            else
            {
                // Outside the boss encounter, the next prompt is shown in place and its countdown
                // restarted.
                SetCurrentBossCode();
            }
            UpdateSkipDisplay();
        }
        else
        {
            // Optional: Show message that no more skips are left
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    public static void ResetSkips()
    {
        remainingSkips = 2;
    }

    /// <summary>
    /// Start runs again after every reload of this scene; the skips left and the question index
    /// carry over.
    /// </summary>
    private void Start()
    {
        // isCorrect is static, so a 1 left from an earlier answer would otherwise carry into this
        // visit.
        isCorrect = 0;
        UpdateSkipDisplay(); // Ensure the display is updated at the start

        // A question and its countdown are set up only in the boss encounter; otherwise only the
        // skip count is shown.
        if (DialogueTrigger.npcHIT == "OgreBoss")
        {
            SetCurrentBossCode();
        }
    }

    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }

    /// <summary>
    /// Shows the prompt for the current index, clears the buffer, input text and completion flag,
    /// then restarts the countdown.
    /// </summary>
    private void SetCurrentBossCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentBossQuestion(currentBossQuestionIndex);
        // Blanked here, then refilled with the skip count by UpdateSkipDisplay two lines below.
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedBossCode = string.Empty;
        isBossCodeComplete = false;

        UpdateSkipDisplay(); // Update the display to show the number of remaining skips

        ResetTimer();
    }

    /// <summary>
    /// Stops the countdown already running before StartTimer adds a new one.
    /// </summary>
    private void ResetTimer()
    {
        timerRunning = false;
        // StopAllCoroutines ends every coroutine on this component; TimerCountdown is the only one
        // this class starts.
        StopAllCoroutines();
        StartTimer();
    }

    private void StartTimer()
    {
        timerRunning = true;
        StartCoroutine(TimerCountdown());
    }

    /// <summary>
    /// Shows whole seconds left, 90, 89 and so on down to 1, one second apart. Then it shows
    /// "Time's up!" and calls OnSkipButtonClick, which either spends a skip and restarts the
    /// countdown or, with none left, only shows a message.
    /// </summary>
    private IEnumerator TimerCountdown()
    {
        float timeLeft = timerDuration;
        while (timeLeft > 0)
        {
            timerText.color = Color.white; // Always white
            // F0 prints the value with no decimals; timeLeft only ever holds whole numbers here.
            timerText.text = $"Time Left: {timeLeft:F0}s";
            yield return new WaitForSeconds(1);
            timeLeft--;
        }
        timerRunning = false;
        timerText.text = "Time's up!";
        OnSkipButtonClick(); // Automatically skip the question
    }

    /// <summary>
    /// Indexes 0..4 give a prompt; any other index logs and returns a fallback text.
    /// </summary>
    public string GetPromptForCurrentBossQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Complete the Java code that takes a name variable and prints 'Hello, [name]!'.\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        String name = \"John\";\n" +
                       "        // your code here\n" +
                       "    }\n" +
                       "}";

            case 1:
                return "Complete the Java code that divide divided = 100 and divisor = 2\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        _________// first variable\n" +
                       "        _________// second variable\n" +
                       "        int answer = ______ / ______; // input the missing code\n" +
                       "        System.out.println(answer);\n" +
                       "    }\n" +
                       "}";

            case 2:
                return "Complete the Java code that multiplies price = 19.99 and tax = 0.07, and prints the total price after tax.\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        double price = 19.99;\n" +
                       "        double tax = 0.07;\n" +
                       "        ________//this where value need to compute\n" +
                       "        ________//It will show  the total \n" +
                       "    }\n" +
                       "}";

            case 3:
                return "Complete the Java code that concatenates name = 'John' and age = 25, then prints 'John is 25 years old.'.\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        String name = \"John\";\n" +
                       "        int age = 25;\n" +
                       "        // your code here\n" +
                       "    }\n" +
                       "}";

            case 4:
                return "Create a Java code that calculates the area of a circle given radius = 7.5 using area = pi * radius * radius, where pi = 3.14159.\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        double radius = 7.5;\n" +
                       "        double pi = 3.14159;\n" +
                       "        ___________//this where value need to compute\n" +
                       "        ___________//It will show  the total\n" +
                       "    }\n" +
                       "}";

            default:
                Debug.Log("Typer Boss's Unknown Q");
                return "Unknown question.";
        }
    }

    /// <summary>
    /// Runs on Enter without Shift. playerInputOutput is rewritten from the buffer after
    /// validation, so after a correct answer it shows the cleared buffer.
    /// </summary>
    private void SubmitAnswer()
    {
        string highlightedInput = ValidateAndHighlightBossInput(typedBossCode, currentBossQuestionIndex);
        sample.text = highlightedInput;
        playerInputOutput.text = typedBossCode;
    }

    /// <summary>
    /// Returns display markup, but a match also changes the flags, the question index and possibly
    /// the scene, so this is not a pure check.
    /// </summary>
    private string ValidateAndHighlightBossInput(string typedInput, int questionIndex)
    {
        string expectedPattern = GetRegexPatternForBossQuestion(questionIndex);
        string highlightedInput = string.Empty;

        // IsMatch searches anywhere in the input with IgnoreCase, so extra text around a matching
        // answer is still accepted.
        if (Regex.IsMatch(typedInput, expectedPattern, RegexOptions.IgnoreCase))
        {
            highlightedInput = $"<color=#00FF00>{typedInput}</color>";
            isBossCodeComplete = true;
            timerRunning = false;

            // Only questions 0..3 advance; a correct answer to question 4 also shows the win
            // message.
            if (currentBossQuestionIndex < 4)
            {
                // Scene loading does not happen immediately, so SetCurrentBossCode below still
                // shows the next prompt and restarts the timer in this frame.
                currentBossQuestionIndex++;
                isCorrect = 1;
                if (DialogueTrigger.npcHIT == "OgreBoss")
                {
                    SceneManager.LoadScene("BattleSceneBoss1");
                }
                SetCurrentBossCode();
            }
            else
            {
                highlightedInput += "\n<color=#00FF00>Congratulations! You've defeated the boss!</color>";
                isCorrect = 1;
                if (DialogueTrigger.npcHIT == "OgreBoss")
                {
                    SceneManager.LoadScene("BattleSceneBoss1");
                }
            }
        }
        else
        {
            // Compares the input character by character with a sample answer to the question.
            string expectedAnswer = GetExpectedAnswerForBossQuestion(questionIndex);
            // Comparison is by position. For example, "System.out.printn" against the sample
            // "System.out.println" leaves every character plain except the final n, which is red.
            // One missing character shifts every later one, so all of them turn red.
            for (int i = 0; i < typedInput.Length; i++)
            {
                // Characters past the end of the sample answer are always red.
                if (i < expectedAnswer.Length && typedInput[i] == expectedAnswer[i])
                {
                    highlightedInput += typedInput[i];
                }
                else
                {
                    highlightedInput += $"<color=#FF0000>{typedInput[i]}</color>";
                }
            }
        }

        return highlightedInput;
    }

    /// <summary>
    /// Every pattern allows any whitespace between tokens. Question 1 expects the two declarations
    /// followed by the two names separated by whitespace, matching the blanks in its prompt.
    /// </summary>
    private string GetRegexPatternForBossQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return @"System\.out\.(println|print)\s*\(\s*""\s*Hello,\s*""\s*\+\s*name\s*\+\s*""\s*!""\s*\)";

            case 1:
                return @"int\s+divided\s*=\s*100\s*;\s*int\s+divisor\s*=\s*2\s*;\s*divided\s+divisor";

            case 2:
                // Only price + (price * tax) is accepted for the total, followed by a print of
                // total; blank lines may come between the two statements.
                return @"double\s+total\s*=\s*price\s*\+\s*\(price\s*\*\s*tax\)\s*;\s*(\s*\n\s*)*System\.out\.(println|print)\s*\(\s*total\s*\)\s*;";

            case 3:
                return @"System\.out\.(println|print)\s*\(\s*name\s*\+\s*""\s*is\s*""\s*\+\s*age\s*\+\s*""\s*years\s*old\.\s*""\s*\)\s*;";

            case 4:
                // Here no whitespace may come before the semicolon after radius or before the
                // final "\);".
                return @"double\s+area\s*=\s*pi\s*\*\s*radius\s*\*\s*radius;\s*(\n\s*)*System\.out\.(println|print)\s*\(\s*area\s*\);";

            default:
                // An empty pattern matches any input.
                return string.Empty;
        }
    }

    /// <summary>
    /// These samples only drive the red highlighting after a failed regex match; acceptance depends
    /// solely on the patterns above.
    /// </summary>
    private string GetExpectedAnswerForBossQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "System.out.println(\"Hello, \" + name + \"!\");";
            case 1:
                return "int divided = 100;\nint divisor = 2;\ndivided divisor";
            case 2:
                return "double total = price + (price * tax);\nSystem.out.println(total);";
            case 3:
                return "System.out.println(name + \" is \" + age + \" years old.\");";
            case 4:
                return "double area = pi * radius * radius;\nSystem.out.println(area);";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Once the last question is answered correctly the flag stays true, so input stays blocked.
    /// </summary>
    private void Update()
    {
        if (!isBossCodeComplete)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    private void CheckInput()
    {
        // Input.inputString holds this frame's typed characters; '\b' and '\n' are filtered here
        // because backspace and Enter are handled below.
        string inputString = Input.inputString;
        foreach (char c in inputString)
        {
            if (c != '\b' && c != '\n')
            {
                EnterLetter(c.ToString());
            }
        }

        // Plain Enter submits, while Shift+Enter inserts the line break that the multi-line
        // answers need.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                EnterLetter("\n");
            }
            else
            {
                SubmitAnswer();
            }
        }
    }

    private void CheckBackspace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            RemoveLetter();
        }
    }

    private void EnterLetter(string typedLetter)
    {
        typedBossCode += typedLetter;
        playerInputOutput.text = typedBossCode;
    }

    /// <summary>
    /// Backspace on an empty buffer does nothing.
    /// </summary>
    private void RemoveLetter()
    {
        if (typedBossCode.Length > 0)
        {
            typedBossCode = typedBossCode.Substring(0, typedBossCode.Length - 1);
            playerInputOutput.text = typedBossCode;
        }
    }
}
