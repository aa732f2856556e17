/*
 * Runs a five-question typing quiz on Java if statements. Update collects keystrokes into a
 * buffer, Enter submits it, and the trimmed text is tested against the current question's regular
 * expression. On a match it sets the static isCorrect flag and steps the static question index
 * with wrap-around, and when DialogueTrigger.npcHIT is "Miner1" it also loads BattleScene4. On a
 * miss it marks characters that differ by position from a sample answer in red. Every submission
 * clears the typed buffer, so a wrong answer must be typed again from the start.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TyperIf : MonoBehaviour
{
    /// <summary>
    /// UI targets for the typed buffer, the skip count or messages, the question prompt and the
    /// submit result.
    /// </summary>
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;

    /// <summary>
    /// Static, so the question reached persists across scene loads until
    /// resetIfCurrentQuestionIndex runs. It always stays within 0 to 4.
    /// </summary>
    private static int currentIfQuestionIndex = 0;
    /// <summary>
    /// True after a match. Update reads no keys while it is set.
    /// </summary>
    private bool isIfCodeComplete = false;

    string typedIfCode = string.Empty;
    /// <summary>
    /// Static result flag: 0 when the scene starts, 1 after a correct answer.
    /// </summary>
    public static int isCorrect;

    /// <summary>
    /// Puts the quiz back at question 0 and restores both skips.
    /// </summary>
    public static void resetIfCurrentQuestionIndex()
    {
        currentIfQuestionIndex = 0;
        ResetSkips();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Cleared on each load, so only an answer given in this scene sets it.
        isCorrect = 0;
        UpdateSkipDisplay();

        // The prompt is set only for the Miner1 encounter.
        if (DialogueTrigger.npcHIT == "Miner1")
        {
            Debug.Log("Typer If's SetCurrentCode is set");
            SetCurrentIfCode();
        }
    }

    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            // Wraps like a correct answer does; skipping from 4 gives 0.
            currentIfQuestionIndex = (currentIfQuestionIndex + 1) % 5;
            // In the Miner1 fight a skip ends the turn: the battle is told the turn was skipped
            // and the battle scene is reloaded. Anywhere else, the next prompt appears in place.
            if (DialogueTrigger.npcHIT == "Miner1")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene4");
            }
            else
            {
                SetCurrentIfCode(); // Move to next question after skip
            }
                
            // Rewrites the message line with the reduced count.
            UpdateSkipDisplay();
        }
        else
        {
            // With no skips left, the current question stays.
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    /// <summary>
    /// Static, so the skips left are kept between scene loads until resetIfCurrentQuestionIndex.
    /// </summary>
    private static int remainingSkips = 2; // Limit the number of skips for this typer only

    public static void ResetSkips()
    {
        remainingSkips = 2;
    }

    /// <summary>
    /// Shows the current prompt, empties the buffer and its display, and unlocks input. The message
    /// line is cleared and then refilled with the skip count.
    /// </summary>
    void SetCurrentIfCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentIfQuestion(currentIfQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedIfCode = string.Empty;
        isIfCodeComplete = false;
        UpdateSkipDisplay(); // Make sure skip display also refreshes with code change
    }

    void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}"; // Always show remaining skips
    }

    /// <summary>
    /// Returns the prompt for index 0 to 4. Any other index logs a message and returns an
    /// unknown-question text.
    /// </summary>
    public string GetPromptForCurrentIfQuestion(int index)
    {
        switch (index)
        {
            case 0: return 
                    "What would be the output:\n\n" +
                    "public class Main {\n" +
                        "    public static void main(String[] args) {\n" +
                            "        int X = 5;\n" +
                            "        if (X >= 6) {\n" +
                                "            System.out.println(\"equal number\");\n" +
                            "        }\n" +
                            "        if (X == 5) {\n" +
                                "            System.out.println(\"same equal number\");\n" +
                            "        }\n" +
                            "        if (X < 5) {\n" +
                                    "            System.out.println(\"no number\");\n" +
                            "        }\n" +
                        "    }\n" +
                    "}";

            case 1: return 
                    "Fill in the blank of if statement:\n\n" +
                    "age = 18. If age is equal or more than 18, print 'legal age'. If age is less than 18, print 'minor'.\n\n" +
                    "public class Main {\n" +
                        "    public static void main(String[] args) {\n" +
                        "        int age = 18;\n" +
                        "        if (___ ____ _____) { first condition\n" +
                        "        System.out.println(\"legal age\"); \n" +
                        "        }  \n" +
                        "        if (___ ____ _____) { // second condition\n" +
                        "        System.out.println(\"minor\"); \n" +
                        "    }\n" +
                    "}";
                
                case 2: return 
                        "Analyze the following code and input the outcome:\n\n" +
                        "public class Main {\n" +
                            "    public static void main(String[] args) {\n" +
                                "        double budget = 150.50;\n" +
                                "        double food = 50.50;\n" +
                                "        double spend = budget - food;\n" +
                                "        if (spend == 150.00) {\n" +
                                    "            System.out.println(\"I still have a big budget\");\n" +
                                "        }\n" +
                                "        if (spend == 100) {\n" +
                                    "            System.out.println(\"I have budget\");\n" +
                                "        }\n" +
                                "        if (spend < 100) {\n" +
                                    "            System.out.println(\"broke\");\n" +
                                "        }\n" +
                            "    }\n" +
                        "}";

                case 3: return 
                        "Int the missing code: to show the I Still Have credits left \n\n" +
                        "public class Main {\n" +
                            "    public static void main(String[] args) {\n" +
                            "        double credit = 350.50;\n" +
                            "        double deduction = 50.50;\n" +
                            "        double TotalCredit = credit - deduction;\n" +
                            "        ______ ______________ {\n" +
                    " // 300 points            System.out.println(\"I Still Have credits left\");\n" +
                            "        }\n" +
                            "        if (TotalCredit == 500) {\n" +
                                "            System.out.println(\"I did not use my credit points\");\n" +
                            "        }\n" +
                            "        if (TotalCredit <= 200) {\n" +
                                    "            System.out.println(\"less than the credit points\");\n" +
                            "        }\n" +
                        "    }\n" +
                    "}";

                    case 4: return 
                    "What is the output \n\n" +
                    "public class Main {\n" +
                    "    public static void main(String[] args) {\n" +
                    "        int OverAllScore = 100;\n" +
                    "        int PassingScore = 50;\n" +
                    "        int Student = 35;\n" +
                    "        if (Student < PassingScore) {\n" +
                    "        System.out.println(\"Failed\"); \n" +
                    "        }  \n" +
                    "        if (Student == PassingScore) {\n" +
                    "        System.out.println(\"Pass\"); \n" +
                    "        }                             \n" +
                    "    }\n" +
                    "}";

            default: 
                    Debug.Log("Typer If's Unknown Q");
                    return "Unknown question.";
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read only until an answer is accepted.
        if(!isIfCodeComplete)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    void CheckInput()

    {
       // inputString holds every character typed since the last frame, and each one is appended in
       // order.
       string typedLetter = Input.inputString;
        for (int i = 0; i < typedLetter.Length; i++)
        {
            char inputChar = typedLetter[i];
            if (inputChar != '\b' && inputChar != '\n') // Exclude backspace and Enter characters
            {
                EnterLetter(inputChar.ToString());
            }
        }

        // Plain Enter submits, while Shift+Enter inserts a line break into the buffer.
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

    void CheckBackspace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            RemoveLetter();
        }
    }

    void EnterLetter(string typedLetter)
    {
        typedIfCode += typedLetter; 
        playerInputOutput.text = typedIfCode;
    }

    void RemoveLetter()
    {

        // Backspace with an empty buffer is ignored.
        if (typedIfCode.Length > 0)
        {
            typedIfCode = typedIfCode.Substring(0, typedIfCode.Length - 1);
            playerInputOutput.text = typedIfCode;
        }
    }

    void SubmitAnswer()
    {
        // The result is shown before the buffer is emptied. After a match, SetCurrentIfCode has
        // already cleared it, so the clearing below matters only after a miss.
        string highlightedInput = ValidateAndHighlightInput(typedIfCode, currentIfQuestionIndex);
        sample.text = highlightedInput;

        typedIfCode = string.Empty;
        playerInputOutput.text = string.Empty;
    }

    private string ValidateAndHighlightInput(string typedInput, int questionIndex)
   {
        // The input is trimmed and the patterns have no anchors, so surrounding spaces or extra
        // words do not fail an answer that contains the expected text.
        string pattern = GetRegexPatternForQuestion(questionIndex);
        string highlightedInput = string.Empty;

        // If the input matches the expected pattern
        if (Regex.IsMatch(typedInput.Trim(), pattern, RegexOptions.IgnoreCase))
        {
            // Highlight the entire input in green for success
            highlightedInput = "<color=#00FF00>" + typedInput + "</color>";
            isIfCodeComplete = true;
            // Like the skip, this wraps after the last question back to question 0.
            currentIfQuestionIndex = (currentIfQuestionIndex + 1) % 5;
            isCorrect = 1;

            // The scene change takes effect after this frame, so SetCurrentIfCode below still
            // prepares the next question on this object.
            if (DialogueTrigger.npcHIT == "Miner1")
            {
                SceneManager.LoadScene("BattleScene4"); 
            }

            SetCurrentIfCode();
        }
        else
        {
            // Highlight errors character by character
            string expectedAnswer = GetExpectedAnswerForQuestion(questionIndex);
            // Compares by position, so one wrong character shifts everything after it. For
            // question 0, typing same equals number fails the regex; "same equal" stays plain, but
            // the 's' at index 10 and every character after it turn red.
            for (int i = 0; i < typedInput.Length; i++)
            {
                // Compares the input by character position with a sample answer to the question.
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
    /// Sample answers used only for the red marking. The regex decides whether an answer is
    /// correct.
    /// </summary>
    private string GetExpectedAnswerForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "same equal number";
            case 1:
                return "age >= 18";
            case 2:
                return "I have budget";
            case 3:
                return "if (TotalCredit >= 300)";
            case 4:
                return "Failed";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Every pattern is matched case-insensitively against the trimmed input.
    /// </summary>
    private string GetRegexPatternForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0: 
                return @"\s*same\s+equal\s+number\s*(\n\s*)*";

            case 1: 
                // Either >= or < is accepted, so both age >= 18 and age < 18 pass.
                return @"age\s*(>=|<)\s*18";

            case 2: 
                return @"\s*I\s+have\s+budget\s*(\n\s*)*";

            case 3: 
                // An ordinary string, so each backslash is doubled. Both >= and == are accepted,
                // for example if (TotalCredit == 300).
                return "if\\s*\\(\\s*TotalCredit\\s*(?:>=|==)\\s*300\\s*\\)";

            case 4: 
                // \b requires failed to stand as a whole word: "Failed." matches, but "Failedd"
                // does not.
                return @"\bfailed\b";

            default: 
                return string.Empty;
        }
    }
}
