/*
 * Runs a timed five-question quiz on Java double arithmetic. Every keystroke and backspace goes
 * through UpdateCodeOutput, which tests the whole buffer with the current question's validator, so
 * a correct answer is accepted the moment it is typed. Enter only shows a red-highlighted
 * comparison with a sample answer. On success the static index advances with wraparound and
 * isCorrect is set. The battle scene loads when DialogueTrigger.npcHIT is "NPC (2)", and the next
 * prompt and a fresh 90-second countdown are set up. Running out of time spends a skip through
 * OnSkipButtonClick, and resetDoubleCurrentQuestionIndex restores question 0 and 2 skips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Collections;
using System.Runtime.CompilerServices;

public class TyperDouble : MonoBehaviour
{
    private string typedCode = string.Empty;
    /// <summary>
    /// Static, so it persists across scene loads. Every change wraps with % 5 or resets to 0,
    /// keeping it in 0..4.
    /// </summary>
    private static int currentQuestionIndex = 0;
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;
    public Text timerText;
    /// <summary>
    /// Set and cleared within the same success branch of UpdateCodeOutput, so Update keeps reading
    /// input.
    /// </summary>
    private bool isCodeComplete;
    private float timerDuration = 90f;
    /// <summary>
    /// 1 after a correct answer; Start and resetIsCorrect set it back to 0.
    /// </summary>
    public static int isCorrect = 0;
    private static int remainingSkips = 2;  // Number of skips allowed
    private bool timerRunning;

    public static void resetDoubleCurrentQuestionIndex()//if player does not win 
    {
        currentQuestionIndex = 0; // Reset to the first question
        ResetSkips(); // Reset skips to 2
    }

    /// <summary>
    /// Start runs on each visit and keeps both the question index and the skips left.
    /// </summary>
    private void Start()
    {
        isCorrect = 0;
        UpdateSkipDisplay(); // Ensure the display is updated at the start
        if (DialogueTrigger.npcHIT == "NPC (2)")
        {
            SetCurrentCode();
        }
    }

    /// <summary>
    /// Clears the typed answer and shows the prompt for the current index.
    /// </summary>
    private void SetCurrentCode()

    {
        typedCode = string.Empty;
        syntaxToTypeOutput.text = GetPromptForCurrentQuestion(currentQuestionIndex);
        // Blanked here, then refilled with the skip count two lines below.
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        UpdateSkipDisplay(); // Update the display to show the number of remaining skips
        // Each new prompt gets a fresh 90-second countdown.
        ResetTimer();
    }

    /// <summary>
    /// Spends a skip and moves to the next question, with 4 wrapping to 0; the countdown also calls
    /// this when it expires. In the "NPC (2)" encounter it marks the skipped turn and loads
    /// BattleScene3 instead of showing the next prompt here.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            currentQuestionIndex = (currentQuestionIndex + 1) % 5;
            if (DialogueTrigger.npcHIT == "NPC (2)")
                {
                    BattleSystem.playerSkippedTurn = true;
                    SceneManager.LoadScene("BattleScene3");
                }
                else

                {
                    SetCurrentCode();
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

    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }


    /// <summary>
    /// Indexes 0..4 give a prompt; any other index logs and returns a fallback text.
    /// </summary>
    public string GetPromptForCurrentQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Create a Java code that multiplies fire = 20.50 and crit = 0.10, store in dmg, and print the value of dmg.\n" +
                       "Example:\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        double fire = 20.0; \n" +
                       "        double crit = 0.10; // \n" +
		               "        ______________ // this where value need to add\n" +
                       "        System.out.println(dmg);\n" +
                       "    }\n" +
                       "}";

            case 1:
                return "Analyze the code and input the outcome:\n" +
                    "public class Main {\n" +
                    "    public static void main(String[] args) {\n" +
                    "        double heal = 22.55;\n" +
                    "        double buff = 1.50;\n" +
                    "        double additional = heal + buff + 0.20;\n" +
                    "        System.out.println(additional);\n" +
                    "    }\n" +
                    "}\n" +
                    "What is the outcome?";

            case 2:
                return "Complete the code for enemy damage and crit chance:\n" +
                    "public class Main {\n" +
                    "    public static void main(String[] args) {\n" +
                    "        double DAMAGE = 15.50;\n" +
                    "        double CRIT = 0.50;\n" +
                    "        System.out.println(\"enemy damage and crit chance are \" + _______ + \" and \" + _______);\n" +
                    " //fill the missing codes accodingly" +
                    "    }\n" +
                    "}";

            case 3:
                 
                return "What would be the output:\n" +
                    "public class Main {\n" +
                    "    public static void main(String[] args) {\n" +
                    "        double EnemyDamage = 33.23;\n" +
                    "        double EnemyBuff = 5.50;\n" +
                    "        double EnemyOverallDmg = EnemyDamage + EnemyBuff * 23.10;\n" +
                    "        System.out.println(EnemyOverallDmg);\n" +
                    "    }\n" +
                    "}" ;

            case 4:
                return "Fill the blanks on the code\n" +
                    "public class Main {\n" +
                    "    public static void main(String[] args) {\n" +
                    "        double BossHealth= 100.00;\n" +
                    "        double BossMana = 75.20;\n" +
                    "        _________ = _________ + __________\n" +
                    "//fill the missing codes accodingly" +
                    "        System.out.println(OverAllPoints);\n" +

                    "    }\n" +
                    "}";

            default:
                Debug.Log("Typer Double's Unknown Q");
                return "Unknown question.";
        }
    }

    private void Update()
    {
        if (!isCodeComplete)
        {
            CheckDoubleInput();
            CheckBackspace();
        }
    }

    private void CheckDoubleInput()
    {
        string inputString = Input.inputString;
        foreach (char c in inputString)
        {
            if (c != '\b' && c != '\n') // Ignore backspace and Enter
            {
                EnterDoubleLetter(c.ToString());
            }
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Shift+Enter appends a line break, which also runs validation; plain Enter only shows
            // the highlight.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                EnterDoubleLetter("\n");
            }
            else
            {
                SubmitDoubleAnswer();
            }
        }
    }

    /// <summary>
    /// Every added character triggers validation through UpdateCodeOutput, which writes
    /// playerInputOutput again.
    /// </summary>
    private void EnterDoubleLetter(string typedLetter)
    {
        typedCode += typedLetter;
        playerInputOutput.text = typedCode;
        UpdateCodeOutput();
    }

    private void CheckBackspace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            // Does nothing on an empty buffer. Otherwise it drops the last character and
            // revalidates, so deleting back to a correct answer also counts.
            if (typedCode.Length > 0)
            {
                typedCode = typedCode.Substring(0, typedCode.Length - 1);
                playerInputOutput.text = typedCode;
                UpdateCodeOutput();
            }
        }
    }

    /// <summary>
    /// Live check after every edit: a valid buffer completes the question at once, and any other
    /// non-empty buffer shows "Keep trying!".
    /// </summary>
    private void UpdateCodeOutput()
    {
        playerInputOutput.text = typedCode;

        if (ValidateCode(typedCode, currentQuestionIndex))
        {
            isCodeComplete = true;
            // Cleared here, but SetCurrentCode below refills it with the next prompt;
            // "Successful!" stays in sample.
            syntaxToTypeOutput.text = string.Empty;
            sample.text = "Successful!";
            // Example: after question 4, (4 + 1) % 5 = 0 starts the quiz over.
            currentQuestionIndex = (currentQuestionIndex + 1) % 5;
            isCorrect = 1;
            timerRunning = false;

            if (DialogueTrigger.npcHIT == "NPC (2)")
            {
                // Scene loading does not happen immediately, so the reset and SetCurrentCode below
                // still run in this frame.
                SceneManager.LoadScene("BattleScene3");
            }

            // Reset input for the next question
            typedCode = string.Empty;
            isCodeComplete = false;
            SetCurrentCode();
        }
        else if (typedCode.Length >= 1)
        {
            sample.text = "Keep trying!";
        }
    }

    public static void resetIsCorrect()
    {
        isCorrect = 0;
    }

    /// <summary>
    /// Dispatches to one validator per index; an index outside 0..4 is never valid.
    /// </summary>
    public bool ValidateCode(string typedCode, int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return CheckDoubleMultiplication(typedCode);
            case 1:
                return CheckHealBuffOutput(typedCode);
            case 2:
                return CheckCompleteDamageAndCrit(typedCode);//enemy damage and crit chance
            case 3:
                return CheckCompleteCase3(typedCode);
            case 4:
                return CheckCompleteOverAllpoints(typedCode);
            default:
                return false;
        }
    }

    private bool CheckDoubleMultiplication(string typedCode)
    {
        // Either operand order is accepted, and the trailing semicolon is required.
        string pattern = @"double\s+dmg\s*=\s*(fire\s*\*\s*crit|crit\s*\*\s*fire)\s*;";
        return Regex.IsMatch(typedCode, pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
    }

    /// <summary>
    /// Expected value: 22.55 + 1.50 + 0.20 = 24.25. Only surrounding whitespace is tolerated.
    /// </summary>
    private bool CheckHealBuffOutput(string typedCode)
    {
        return typedCode.Trim().Equals("24.25", System.StringComparison.OrdinalIgnoreCase);
    }

    private bool CheckCompleteDamageAndCrit(string typedCode)//enemy damage and crit chance
    {
        // Looks for damage followed by crit, with optional whitespace or line breaks between them,
        // anywhere in the input and in any letter case.
        string pattern = @"\b(DAMAGE|damage|Damage)\s*(?:\n|\s+)*(CRIT|crit|Crit)\b";
        return Regex.IsMatch(typedCode, pattern, RegexOptions.IgnoreCase);
    }

    private bool CheckCompleteCase3(string typedCode)
    {
        // Expected value: 33.23 + 5.50 * 23.10 = 33.23 + 127.05 = 160.28, because * binds tighter
        // than +.
        string pattern = @"^\s*160\.28\s*$";
        // The anchors allow only whitespace around the number.
        return Regex.IsMatch(typedCode, pattern, RegexOptions.IgnoreCase);
    }


    private bool CheckCompleteOverAllpoints(string typedCode)
    {
        // Expects the blanks as bare names separated by whitespace, such as "double OverAllPoints
        // BossHealth BossMana", with the two operands in either order. The anchors reject any
        // other text.
        string pattern = @"^\s*double\s+OverAllPoints\s+(BossHealth\s+BossMana|BossMana\s+BossHealth)\s*$";
        return Regex.IsMatch(typedCode, pattern, RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Enter only shows the highlight; acceptance happens in UpdateCodeOutput as characters are
    /// typed.
    /// </summary>
    private void SubmitDoubleAnswer()//Submit
    {
        string highlightedInput = ValidateAndHighlightDoubleInput(typedCode, currentQuestionIndex);
        sample.text = highlightedInput;
    }

    /// <summary>
    /// Position-by-position comparison: matching characters stay plain, while others and any past
    /// the sample's length turn red. Example: "24.52" against "24.25" shows 2, 4 and . plain, then
    /// 5 and 2 in red.
    /// </summary>
    private string ValidateAndHighlightDoubleInput(string typedInput, int questionIndex)
    {
        string expectedPattern = GetExpectedAnswerForQuestion(questionIndex);
        string highlightedInput = string.Empty;

        // Compares with a sample answer to the question, character by character.
        for (int i = 0; i < typedInput.Length; i++)
        {
            if (i < expectedPattern.Length && typedInput[i] == expectedPattern[i])
            {
                highlightedInput += typedInput[i];
            }
            else
            {
                highlightedInput += $"<color=#FF0000>{typedInput[i]}</color>";
            }
        }

        return highlightedInput;
    }

    private string GetRegexPatternForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return @"double\s+dmg\s*=\s*(fire\s*\*\s*crit|crit\s*\*\s*fire)\s*;";

            case 1:
                return @"\b24\.25\b"; // Pattern for heal and buff output

            case 2:
                return @"System\.out\.(println|print)\s*\(\s*""enemy damage and crit chance are ""\s*\+\s*(DAMAGE|damage|Damage)\s*\+\s*"" and ""\s*\+\s*(CRIT|crit|Crit)\s*\);";

            case 3:
                return @"^\s*160\.28\s*$";
            case 4:
                return @"^\s*double\s+OverAllPoints\s+(BossHealth\s+BossMana|BossMana\s+BossHealth)\s*$";

            default:
                return string.Empty;
            }
    }
    /// <summary>
    /// Samples follow the formats the validators accept, such as bare names separated by spaces for
    /// questions 2 and 4.
    /// </summary>
    private string GetExpectedAnswerForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "double dmg = fire * crit;";
            case 1:
                return "24.25";
            case 2:
                return "DAMAGE CRIT";
            case 3:
                return "160.28";
            case 4:
                return "double OverAllPoints BossHealth BossMana";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Stops the earlier countdown before starting a new one, so only one runs.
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
    /// Counts 90, 89 and so on down to 1, one second apart. At zero it shows "Time's up!" and calls
    /// OnSkipButtonClick, which with no skips left only shows a message and leaves the countdown
    /// stopped.
    /// </summary>
    private IEnumerator TimerCountdown()
    {
        float timeLeft = timerDuration;
        while (timeLeft > 0)
        {
            timerText.color = Color.white; // Always white
            timerText.text = $"Time Left: {timeLeft:F0}s";
            yield return new WaitForSeconds(1);
            timeLeft--;
        }
        timerRunning = false;
        timerText.text = "Time's up!";
        OnSkipButtonClick(); // Automatically skip the question
    }
}
