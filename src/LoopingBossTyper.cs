using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Typing quiz for the looping boss. It shows a Java loop question, collects typed keys, and checks
/// the answer against a per-question pattern.
/// </summary>
public class LoopingBossTyper : MonoBehaviour
{
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;
    private bool isLoopCodeComplete = false;
    private string typedLoopCode = string.Empty;
    /// <summary>
    /// Static, so the question reached survives the battle-scene reloads that follow each answer or
    /// skip against NecroBoss.
    /// </summary>
    private static int currentLoopQuestionIndex = 0;
    /// <summary>
    /// Also static, so the skips left are kept between scene loads until ResetSkips.
    /// </summary>
    private static int remainingSkips = 2;

    /// <summary>
    /// Public and static so its value outlives scene loads. A match sets it to 1 and Start sets it
    /// to 0.
    /// </summary>
    public static int isCorrect;

    /// <summary>
    /// Sends the quiz back to question 0 with full skips.
    /// </summary>
    public static void resetLoopQuestionCurrentQuestionIndex()
    {
        currentLoopQuestionIndex = 0;
        ResetSkips();
    }

    public static void ResetSkips()
    {
        remainingSkips = 2;
    }

    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            // Wraps over the five questions, so skipping from question 4 returns to question 0.
            currentLoopQuestionIndex = (currentLoopQuestionIndex + 1) % 5;
            // Against NecroBoss a skip also gives up the turn and reloads the battle scene.
            // Otherwise the next prompt loads in place.
            if (DialogueTrigger.npcHIT == "NecroBoss")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleSceneBoss3");
            }
            else
            {
                SetCurrentLoopCode();
            }
            // LoadScene finishes at the end of the frame, so this still runs after a reload
            // request.
            UpdateSkipDisplay();
        }
        else
        {
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    void Start()
    {
        isCorrect = 0;
        UpdateSkipDisplay();
        // The prompt is only set here against NecroBoss. Otherwise syntaxToTypeOutput keeps the
        // text it has in the scene.
        if (DialogueTrigger.npcHIT == "NecroBoss") {
            SetCurrentLoopCode();
        }
        
    }

    /// <summary>
    /// Clears typed text and messages for a new question. The skip count then overwrites the
    /// mistakes field.
    /// </summary>
    void SetCurrentLoopCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentLoopQuestion(currentLoopQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedLoopCode = string.Empty;
        isLoopCodeComplete = false;
        UpdateSkipDisplay();
    }

    /// <summary>
    /// Valid indexes are 0 to 4. The patterns in GetRegexPatternForLoopQuestion must follow the
    /// same order.
    /// </summary>
    public string GetPromptForCurrentLoopQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Complete the following for loop to print 'Hello' 5 times:\n\n" +
                                 "public class Main {\n" +
                                 "    public static void main(String[] args) {\n" +
                                 "        for (int i = 1; ________) {  // Fill in the blank\n" +
                                 "            System.out.println(\"Hello\");\n" +
                                 "        }\n" +
                                 "    }\n" +
                                 "}";
            case 1:
                return "Analyze the following while loop and guess the output:\n\n" +
                                   "public class Main {\n" +
                                   "    public static void main(String[] args) {\n" +
                                   "        int counter = 1;\n" +
                                   "        while (counter <= 3) {\n" +
                                   "            System.out.println(\"Counting: \" + counter);\n" +
                                   "            counter++;\n" +
                                   "        }\n" +
                                   "    }\n" +
                                   "}\n\n" +
                                   "What will be printed?";
            case 2:
                return "Complete the following do-while loop to print 'Charging' until battery reaches 100:\n\n" +
                                 "public class Main {\n" +
                                 "    public static void main(String[] args) {\n" +
                                 "        int battery = 95;\n" +
                                 "        do {\n" +
                                 "            System.out.println(\"Charging...\");\n" +
                                 "            battery++;\n" +
                                 "        } while (__________);  // Fill in the blank\n" +
                                 "    }\n" +
                                 "}";
            case 3:
                return "Given the code below, what will be the output?\n\n" +
                                  "public class Main {\n" +
                                  "    public static void main(String[] args) {\n" +
                                  "        for (int i = 1; i <= 5; i++) {\n" +
                                  "            if (i == 3) {\n" +
                                  "                break;\n" +
                                  "            }\n" +
                                  "            System.out.println(\"Number: \" + i);\n" +
                                  "        }\n" +
                                  "    }\n" +
                                  "}\n\n" +
                                  "What will be printed?";
            case 4:
                return "Complete the following nested for loop to print a 3x3 grid of stars:\n\n" +
                                 "public class Main {\n" +
                                 "    public static void main(String[] args) {\n" +
                                 "        for (int i = 1; i <= 3; i++) {\n" +
                                 "            for (int j = 1; ________) {  // Fill in the blank\n" +
                                 "                System.out.print(\"*\");\n" +
                                 "            }\n" +
                                 "            System.out.println();\n" +
                                 "        }\n" +
                                 "    }\n" +
                                 "}";
            default:
                Debug.Log("Typer Looping Boss Unknown Q");
                return "Unknown question.";
        }
    }

    void UpdateCodeOutput()
    {
        playerInputOutput.text = typedLoopCode;
    }

    void SubmitAnswer()
    {
        // Validate input and highlight errors
        string sampleText = ValidateAndHighlightLoopInput(typedLoopCode, currentLoopQuestionIndex);
        // Update success display based on validation
        sample.text = sampleText;
    }

    string ValidateAndHighlightLoopInput(string typedInput, int questionIndex)
    {
        string patternToMatch = GetRegexPatternForLoopQuestion(questionIndex);

        string highlightedText = string.Empty;

        // Handle case-insensitivity and partial matches separately
        if (Regex.IsMatch(typedInput, patternToMatch, RegexOptions.IgnoreCase))
        {
            highlightedText = $"<color=#00FF00>{typedInput}</color>"; // Green for full match
            isLoopCodeComplete = true;

            // Only questions 0 to 3 advance. A match on question 4 leaves isLoopCodeComplete true,
            // which stops Update from reading keys, and still wins the turn.
            if (currentLoopQuestionIndex < 4)
            {
                currentLoopQuestionIndex++; // Move to the next question
                isCorrect = 1;
                if (DialogueTrigger.npcHIT == "NecroBoss")
                {
                    // The reload takes effect at the end of the frame, so SetCurrentLoopCode still
                    // runs before it.
                    SceneManager.LoadScene("BattleSceneBoss3");
                }
                SetCurrentLoopCode(); // Load the next question
            }
            else
            {
                highlightedText += "\n<color=#00FF00>Congratulations! You've completed the challenge!</color>";
                isCorrect = 1;
                if (DialogueTrigger.npcHIT == "NecroBoss")
                {
                    SceneManager.LoadScene("BattleSceneBoss3");
                }
            }
        }
        else
        {
            // Logic to determine and highlight each character based on correctness
            string expectedAnswer = GetExpectedAnswerForLoopQuestion(questionIndex);
            for (int i = 0; i < typedInput.Length; i++)
            {
                // Characters are compared with a sample answer. For question 0, "i<5" shows a green
                // i, then a red < and a red 5 against the space and <.
                if (i < expectedAnswer.Length)
                {
                    if (typedInput[i] == expectedAnswer[i])
                    {
                        highlightedText += $"<color=#00FF00>{typedInput[i]}</color>"; // Green for correct character
                    }
                    else
                    {
                        highlightedText += $"<color=#FF0000>{typedInput[i]}</color>"; // Red for incorrect character
                    }
                }
                else
                {
                    highlightedText += $"<color=#FF0000>{typedInput[i]}</color>"; // Extra character in input
                }
            }

            // Highlight any remaining characters in the sample answer as red
            for (int i = typedInput.Length; i < expectedAnswer.Length; i++)
            {
                // Answer characters beyond the typed length are shown in red.
                highlightedText += $"<color=#FF0000>{expectedAnswer[i]}</color>"; // Red for missing character in input
            }
        }

        return highlightedText;
    }

    string GetExpectedAnswerForLoopQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "i <= 5; i++";
            case 1:
                return "Counting: 1\nCounting: 2\nCounting: 3";
            case 2:
                return "battery < 100";
            case 3:
                return "Number: 1\nNumber: 2";
            case 4:
                return "j <= 3";
            default:
                return string.Empty;
        }
    }

    string GetRegexPatternForLoopQuestion(int questionIndex)
    {
        // Determine the regex pattern based on the question index
        switch (questionIndex)
        {
            case 0:
                // For loop to print 'Hello' 5 times, from i = 1
                return @"i\s*(<=\s*5|<\s*6)\s*;\s*i\+\+"; // Ensure flexible spacing
            case 1:
                // Lines may be separated by commas, spaces or newlines. Only "Counting: 1, Counting:
                // 2, Counting: 3" matches, and nothing else around it.
                return @"(?s)^\s*Counting:\s*1\s*[,\s\n]+Counting:\s*2\s*[,\s\n]+Counting:\s*3\s*$"; // Flexible whitespace around commas
            case 2:
                // Do-while loop to print 'Charging' until battery reaches 100:
                return @"(?s)\s*battery\s*<\s*100\s*|\s*battery\s*<=\s*99\s*|\s*100\s*>\s*battery\s*|\s*99\s*>=\s*battery\s*";
            case 3:
                // Loop with break statement: the break at 3 leaves only the first two lines
                return @"(?s)^\s*Number:\s*1\s*[,\s\n]+Number:\s*2\s*$";
            case 4:
                // Nested for loop to print a 3x3 grid of stars
                return @"\s*j\s*<=\s*3\s*|\s*j\s*<\s*4\s*|\s*3\s*>=\s*j\s*|\s*4\s*>\s*j\s*"; // Flexible inner loop condition
            default:
                // An empty pattern matches any input, so an index outside 0 to 4 counts as
                // correct.
                return string.Empty;
        }
    }

    void Update()
    {
        // Once the final question matches, isLoopCodeComplete stays true and typing stops.
        if (!isLoopCodeComplete)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    void CheckInput()
    {
        // inputString holds the characters typed this frame. Backspace and Enter arrive in it as
        // '\b' and '\n' and are handled through key state instead.
        string input = Input.inputString;
        foreach (char letter in input)
        {
            if (letter != '\b' && letter != '\n') // Ignore backspace and Enter for typing
            {
                EnterLoopLetter(letter.ToString());
            }
        }

        // Submit the answer when Enter is pressed
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Shift+Enter adds a line break instead of submitting, for multi-line answers such as
            // question 1.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                EnterLoopLetter("\n"); 
            }
            else
            {
                SubmitAnswer(); 
            }
        }
    }

    void CheckBackspace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            RemoveLoopLetter();
        }
    }

    void EnterLoopLetter(string typedLetter)
    {
        typedLoopCode += typedLetter;
        UpdateCodeOutput();
    }

    void RemoveLoopLetter()
    {
        // Backspace on empty input is ignored.
        if (typedLoopCode.Length > 0)
        {
            typedLoopCode = typedLoopCode.Substring(0, typedLoopCode.Length - 1);
            UpdateCodeOutput();
        }
    }

    void UpdateSkipDisplay()
    {
        // This writes to the mistakes field, replacing any message shown there.
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }
}
