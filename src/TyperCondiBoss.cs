/*
 * Runs a five-question quiz on Java conditionals, without a timer. Update collects typed
 * characters, Shift+Enter adds a line break and plain Enter submits. The trimmed answer is checked
 * against a per-question regex. A match sets isCorrect, loads "BattleSceneBoss2" when
 * DialogueTrigger.npcHIT is "GoblinKingBoss", and moves to the next question; a miss shows the
 * input with mismatched characters in red. The question index and remaining skips are static, so
 * they persist across scene loads until resetCondiCurrentQuestionIndex restores question 0 and 2
 * skips.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

public class TyperCondiBoss : MonoBehaviour
{
    private string typedCondiBossCode = string.Empty;
    /// <summary>
    /// Static, so it survives scene reloads. The skip button wraps it with % 5, while a correct
    /// answer only increments it.
    /// </summary>
    private static int currentCondiBossQuestionIndex = 0;
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;
    /// <summary>
    /// While true, Update ignores the keyboard; SetCurrentCondiBossCode clears it.
    /// </summary>
    private bool isCondiBossCodeComplete;
    /// <summary>
    /// Set to 1 on a correct answer and back to 0 in Start; public and static.
    /// </summary>
    public static int isCorrect = 0;
    private static int remainingSkips = 2;  // Number of skips allowed

    public static void resetCondiCurrentQuestionIndex()//if player does not win 
    {
        currentCondiBossQuestionIndex = 0; // Reset to the first question
        ResetSkips(); // Reset skips to 2
    }

    /// <summary>
    /// Spends one skip and moves on, with 4 wrapping to 0. In the "GoblinKingBoss" encounter it
    /// flags the skipped turn and loads the battle scene; otherwise it shows the next prompt at
    /// once.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            currentCondiBossQuestionIndex = (currentCondiBossQuestionIndex + 1) % 5;
            if (DialogueTrigger.npcHIT == "GoblinKingBoss")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleSceneBoss2");
            }
            else
            {
                SetCurrentCondiBossCode();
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

    private void Start()
    {
        // Start runs on each visit; the skips left and the question index are kept.
        isCorrect = 0;
        // The skip count is shown even when no question is set up below.
        UpdateSkipDisplay(); // Ensure the display is updated at the start

        if (DialogueTrigger.npcHIT == "GoblinKingBoss")
        {
            SetCurrentCondiBossCode();
        }
    }

    /// <summary>
    /// Shows the current prompt and clears the buffer, the input text and the completion flag; no
    /// countdown is involved here.
    /// </summary>
    private void SetCurrentCondiBossCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentCondiBossQuestion(currentCondiBossQuestionIndex);
        // Blanked, then immediately replaced by the skip count from UpdateSkipDisplay.
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedCondiBossCode = string.Empty;
        isCondiBossCodeComplete = false;

        UpdateSkipDisplay(); // Update the display to show the number of remaining skips
    }

    /// <summary>
    /// Indexes 0..4 give a prompt; any other index logs and returns a fallback text.
    /// </summary>
    public string GetPromptForCurrentCondiBossQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Complete the simple if-else statement in Java to check if a number is Positive or Not Positive:\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        int num = 10; \n" +
                       "        if (num > 0) {\n" +
                       "        System.out.println(\"___________\"); //first line of code\n" +
                       "        } else {\n" +
                       "        System.out.println(\"___________\"); //Second line of code\n" +
                       "    }\n" +
                       "}";

            case 1:
                // Only the printed output is asked for; with x = 5 the condition x > 3 holds, so
                // the expected answer is High.
                return "What is the output of this code?(only the answer)\n" +
                       "int x = 5;\n" +
                       "if (x > 3) {\n" +
                       "    System.out.println(\"High\");\n" +
                       "} else {\n" +
                       "    System.out.println(\"Low\");\n" +
                       "} ";

            case 2:
                return "Fill in the blanks: where more than equal to 90 and more than equal to 75\n" +
                       "int score = 85;\n" +
                       "if (________)//first line of code {\n" +
                       "    System.out.println(\"Excellent\");\n" +
                       "} else if (_________)//Second line of code {\n" +
                       "    System.out.println(\"Good\");\n" +
                       "} else {\n" +
                       "    System.out.println(\"Needs Improvement\");\n" +
                       "}";

            case 3:
                return "Complete this conditional expression:" + "\n" +
                       "int isEven = (num % 2 == 0) ? 1 : 0;";

            case 4:
                return "Fill in the blanks to write a simple if-else statement that checks if a fruit is 'apple':\n" +
                       "public class Main {\n" +
                       "    public static void main(String[] args) {\n" +
                       "        String fruit = \"____\"; // You can change this value to test\n" +
                       "        if (fruit.equals(\"____\")) {\n" +
                       "            System.out.println(\"It's an apple.\");\n" +
                       "        } else {\n" +
                       "            System.out.println(\"It's not an apple.\");\n" +
                       "        }\n" +
                       "    }\n" +
                       "}";

            default:
                Debug.Log("Typer CondiBoss Unknown Q");
                return "No more questions available.";
        }
    }

    /// <summary>
    /// Runs on Enter without Shift. sample gets the highlighted result, and playerInputOutput is
    /// refreshed from the buffer, which is empty again after a correct answer.
    /// </summary>
    private void SubmitAnswer()
    {
        string highlightedInput = ValidateAndHighlightCondiBossInput(typedCondiBossCode, currentCondiBossQuestionIndex);
        sample.text = highlightedInput;
        UpdateCodeOutput();
    }

    private void UpdateCodeOutput()
    {
        playerInputOutput.text = typedCondiBossCode;
    }

    /// <summary>
    /// Only the regex check uses the trimmed input; the highlighting below works on the raw text,
    /// including leading spaces.
    /// </summary>
    private string ValidateAndHighlightCondiBossInput(string typedInput, int questionIndex)
    {
        string expectedPattern = GetRegexPatternForCondiBossQuestion(questionIndex);
        string highlightedInput = string.Empty;

        
        // Trim the typed input to remove leading and trailing spaces
        if (Regex.IsMatch(typedInput.Trim(), expectedPattern, RegexOptions.IgnoreCase))
        {
            // The green text is the original, untrimmed input.
            highlightedInput = $"<color=#00FF00>{typedInput}</color>";//correct
            isCondiBossCodeComplete = true;
            isCorrect = 1;

            // Scene loading does not happen immediately, so the index still advances and the next
            // prompt is set below in this frame.
            if (DialogueTrigger.npcHIT == "GoblinKingBoss")
            {
                SceneManager.LoadScene("BattleSceneBoss2");
            }

            if (currentCondiBossQuestionIndex < 5)
            {
                currentCondiBossQuestionIndex++;
                SetCurrentCondiBossCode();
            }
            else
            {
                highlightedInput += "\n<color=#00FF00>Congratulations! You've completed the challenge!</color>";//win
            }
        }
        else
        {
            // Compares characters against a sample answer to the question.
            string expectedAnswer = GetExpectedAnswerForCondiBossQuestion(questionIndex);
            // Example: the sample "High" against the input "Hgih" gives H plain, g and i red, and
            // h plain. Characters past the sample's end are red.
            for (int i = 0; i < typedInput.Length; i++)
            {
                if (i < expectedAnswer.Length && typedInput[i] == expectedAnswer[i])
                {
                    highlightedInput += typedInput[i];
                }
                else
                {
                    highlightedInput += $"<color=#FF0000>{typedInput[i]}</color>";//For incorrect answers so far
                }
            }
        }

        return highlightedInput;
    }

    /// <summary>
    /// Samples used only for red highlighting. Question 0's sample puts the two missing words on
    /// separate lines, as its regex requires.
    /// </summary>
    private string GetExpectedAnswerForCondiBossQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "Positive\nNot Positive";
            case 1:
                return "High";
            case 2:
                return "score >= 90\nscore >= 75";
            case 3:
                return "num % 2 == 0";
            case 4:
                return "apple";
            default:
                return string.Empty;
        }
    }

    private string GetRegexPatternForCondiBossQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                // A line break is required between the two words, so the player must use
                // Shift+Enter between them.
                return @"\s*Positive\s*\n\s*Not\s+Positive\s*";

            case 1:
                // IsMatch searches anywhere with IgnoreCase, so any input containing High passes.
                return @"\s*High\s*(\n\s*)*"; //to be answered "High" only

            case 2:
                // Both conditions, in order, one per blank.
                return @"score\s*>=\s*90\s*,?\s*(\n\s*)*score\s*>=\s*75\s*(\n\s*)*";

            case 3:
                // Only the condition itself is asked for; like the other patterns it may appear
                // inside longer text.
                return @"num\s*%\s*2\s*==\s*0\s*(\n\s*)*";

            case 4:
                // The letter classes repeat what IgnoreCase already allows.
                return @"\s*[aA][pP][pP][lL][eE]\s*(\n\s*)*";

            default:
                // An empty pattern matches every input.
                return string.Empty;
        }
    }

    private void Update()
    {
        if (!isCondiBossCodeComplete)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    private void CheckInput()
    {
        // Typed characters update the buffer and the input text.
        string inputString = Input.inputString;
        foreach (char c in inputString)
        {
            // Backspace and newline characters are dropped here because CheckBackspace and the
            // Enter check below handle those keys.
            if (c != '\b' && c != '\n')
            {
                EnterCondiBossLetter(c.ToString());
            }
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Shift+Enter adds a line break, which the two-line answers to questions 0 and 2 need.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                EnterCondiBossLetter("\n");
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
            RemoveCondiBossLetter();
        }
    }

    private void EnterCondiBossLetter(string typedLetter)
    {
        typedCondiBossCode += typedLetter;
        UpdateCodeOutput();
    }

    /// <summary>
    /// Does nothing when the buffer is empty.
    /// </summary>
    private void RemoveCondiBossLetter()
    {
        if (typedCondiBossCode.Length > 0)
        {
            typedCondiBossCode = typedCondiBossCode.Substring(0, typedCondiBossCode.Length - 1);
            UpdateCodeOutput();
        }
    }

    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }
}
