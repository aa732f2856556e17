/*
 * Runs an untimed quiz of five Java integer questions, shown when DialogueTrigger.npcHIT is "NPC
 * (1)". Keystrokes build typedIntegerCode; Shift+Enter adds a newline and Enter submits. The
 * answer is matched case-insensitively, in Multiline mode, against the pattern for the static
 * index. A match advances the index modulo 5, sets isCorrect and loads BattleScene2; a miss echoes
 * the answer with characters that differ from a sample answer shown in red. Every submission
 * clears the typed text, and skips come from a static budget of two that only ResetSkips refills.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TyperIntegers : MonoBehaviour
{
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;
    private string typedIntegerCode = string.Empty;
    private bool isIntegerCodeComplete = false;
    /// <summary>
    /// Set to 1 on a correct answer and cleared in Start; kept static so it outlives the scene
    /// change to BattleScene2.
    /// </summary>
    public static int isCorrect;
    /// <summary>
    /// Static, so the question reached persists across scene loads; it stays in 0 to 4 because both
    /// the answer and skip paths advance it modulo 5.
    /// </summary>
    private static int currentIntegerQuestionIndex = 0;
    private static int remainingSkips = 2; // Maximum number of skips

    /// <summary>
    /// Returns the topic to question 0 and refills the skip budget.
    /// </summary>
    public static void resetIntegerCurrentQuestionIndex()
    {
        currentIntegerQuestionIndex = 0;
        ResetSkips(); // Ensure skips are reset when question index is reset
    }
    /// <summary>
    /// Spends one skip and moves to the next question. For NPC (1), the skipped turn is flagged and
    /// BattleScene2 loads; otherwise the next prompt shows here. With remainingSkips at 0 the index
    /// stays and only the message changes.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            currentIntegerQuestionIndex = (currentIntegerQuestionIndex + 1) % 5; // Adjust to cycle through 5 questions
            if (DialogueTrigger.npcHIT == "NPC (1)")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene2");
            }
            else
            {
                SetCurrentIntegerCode();
            }
            UpdateSkipDisplay();
        }
        else
        {
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    /// <summary>
    /// isCorrect is cleared on each scene start. The prompt is set only for NPC (1); any other
    /// npcHIT leaves the question text as it was.
    /// </summary>
    void Start()
    {
        isCorrect = 0;
        // Skips are not refilled here: the two skips last until a lost battle resets the topic.

        UpdateSkipDisplay(); // Ensure the skip display is updated when the scene starts

        if (DialogueTrigger.npcHIT == "NPC (1)")
        {
            SetCurrentIntegerCode();
        }
    }

    public static void ResetSkips()
    {
        remainingSkips = 2; // Reset skips for each new NPC encounter
    }

    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }

    /// <summary>
    /// Shows the prompt for the static index and clears the on-screen input. The skip count is
    /// redrawn last because the line before it empties the same field.
    /// </summary>
    private void SetCurrentIntegerCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentIntegerQuestion(currentIntegerQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        UpdateSkipDisplay();
    }

    public string GetPromptForCurrentIntegerQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Create a single line of Java code that will add the value of x and y.\nExample:\npublic class Main {\n    public static void main(String[] args) {\n        int x = 10;\n        int y = 20;\n        ____________// this where value need to add\n        System.out.println(z);\n    }\n}";
            case 1:
                return "Analyze the code and input the expected outcome:\npublic class Main {\n    public static void main(String[] args) {\n        int num1 = 55;\n        int num2 = 100;\n        int answer = num1 - num2;\n        System.out.println(\"the answer is \" + answer);\n    }\n}\nWhat is the output of the code?";
            case 2:
                return "Input the missing code to complete the multiplication:\npublic class Main {\n    public static void main(String[] args) {\n        int num1 = 100;\n        int num2 = 200;\n        int answermulti = _______ * _______; //first line & second line of code\n        System.out.println(\"the answer is \" + _______); // third line of code\n    }\n}";
            case 3:
                return "Input the missing code to complete:\npublic class Main {\n    public static void main(String[] args) {\n        int stockOfMeat = 20;\n        int NewStock= 5;\n        ___ _______ = _______ + _______; //First line of code\n        System.out.println(AllStock); //\n    }\n}";
            case 4:
                return "What is the output:\npublic class Main {\n    public static void main(String[] args) {\n        int SlicesOfPie = 15;\n        int AmountOfPerson= 3;\n        int PeopleWillEaten = SlicesOfPie / AmountOfPerson;\n        System.out.println(PeopleWillEaten); //\n    }\n}";
            default: 
                Debug.Log("Typer Int's Unknown Q");
                return "Unknown question.";
        }
    }

    /// <summary>
    /// Reads typed characters and Backspace each frame while the answer is not marked complete.
    /// </summary>
    void Update()
    {
        if (!isIntegerCodeComplete)
        {
            CheckIntegerInput();
            CheckBackspace();
        }
    }

    private void CheckIntegerInput()
    {
        string input = Input.inputString;
        foreach (char letter in input)
        {
            if (letter != '\b' && letter != '\n') // Not backspace or Enter
            {
                EnterIntegerLetter(letter.ToString());
            }
        }

        // Enter fires once per press via GetKeyDown. With either Shift held it inserts a newline,
        // which lets multi-line answers reach the Multiline patterns.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Shift + Enter pressed, allow new line
                EnterIntegerLetter("\n");
            }
            else
            {
                SubmitIntegerAnswer();
            }
        }
    }

    private void EnterIntegerLetter(string typedLetter)
    {
        typedIntegerCode += typedLetter;
        playerInputOutput.text = typedIntegerCode;
    }

    /// <summary>
    /// Removes one character per press and is ignored on an empty answer, so Substring never gets a
    /// negative length.
    /// </summary>
    private void CheckBackspace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace) && typedIntegerCode.Length > 0)
        {
            typedIntegerCode = typedIntegerCode.Substring(0, typedIntegerCode.Length - 1);
            playerInputOutput.text = typedIntegerCode;
        }
    }

    /// <summary>
    /// Both right and wrong answers empty the typed text afterwards, so each attempt starts from a
    /// blank line while sample keeps the judged copy.
    /// </summary>
    private void SubmitIntegerAnswer()
    {
        string highlightedInput = ValidateAndHighlightIntegerInput(typedIntegerCode, currentIntegerQuestionIndex);
        sample.text = highlightedInput;
        typedIntegerCode = string.Empty;
        playerInputOutput.text = string.Empty;
    }

    /// <summary>
    /// On a match the answer is returned unchanged, and in the NPC (1) case BattleScene2 is then
    /// loaded.
    /// </summary>
    private string ValidateAndHighlightIntegerInput(string typedInput, int questionIndex)
    {
        string regexPattern = GetRegexPatternForQuestion(questionIndex);
        string result = string.Empty;

        // Multiline makes ^ and $ match at each line break. So an anchored pattern such as
        // question 4's ^\s*5\s*$ passes when any one line is just 5, as in "x\n5".
        if (Regex.IsMatch(typedInput, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline))
        {
            result = $"{typedInput}";
            currentIntegerQuestionIndex = (currentIntegerQuestionIndex + 1) % 5;
            isCorrect = 1;
            if (DialogueTrigger.npcHIT == "NPC (1)")
            {
                SceneManager.LoadScene("BattleScene2");
            }
        }
        else
        {
            // Compares characters by position against a sample answer to the question.
            string expectedAnswer = GetExpectedAnswerForQuestion(questionIndex);
            // Unlike the regex, this check is case-sensitive and positional. For question 0,
            // typing "int z = x - y;" leaves all characters uncoloured except the '-' at index 10.
            // Every character past the sample's length is red.
            for (int i = 0; i < typedInput.Length; i++)
            {
                if (i < expectedAnswer.Length && typedInput[i] == expectedAnswer[i])
                {
                    result += typedInput[i];
                }
                else
                {
                    result += $"<color=#FF0000>{typedInput[i]}</color>";
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Patterns are unanchored unless they start with ^, so questions 0 to 2 also match inside
    /// longer text.
    /// </summary>
    private string GetRegexPatternForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                // Either operand order is accepted, as in int z = y + x;, and the trailing
                // semicolon is required.
                return @"int\s+z\s*=\s*(x\s*\+\s*y|y\s*\+\s*x)\s*;";
            case 1:
                // 55 - 100 = -45. The space before -45 may be absent, so "the answer is-45" also
                // matches.
                return @"(\n\s*)*the\s+answer\s+is\s*-45\s*(\n\s*)*";
            case 2:
                return @"num1\s+num2\s+answermulti\s*|num2\s+num1\s+answermulti\s*"; //will also accept if they switch between num1 and num2
            case 3:
                // Expects only the four blank words, such as "int AllStock NewStock stockOfMeat",
                // with the two operands in either order.
                return @"^\s*int\s+AllStock\s+(stockOfMeat\s+NewStock|NewStock\s+stockOfMeat)\s*$";
            case 4:
                // 15 / 3 = 5, so the answer line must hold only the digit 5 with optional spaces.
                return @"^\s*5\s*$";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Sample answers used only for the red highlighting. Each shows one accepted form, so the
    /// colours compare a wrong answer against that form alone.
    /// </summary>
    private string GetExpectedAnswerForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "int z = x + y;";
            case 1:
                return "the answer is -45";
            case 2:
                return "num1 num2 answermulti";
            case 3:
                return "int AllStock stockOfMeat NewStock";
            case 4:
                return "5";
            default:
                return string.Empty;
        }
    }

    private bool CheckAddTwoIntegers(string typedCode)
    {
        string regexPattern = GetRegexPatternForQuestion(0);
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    private bool CheckSubtractOutput(string typedCode)
    {
        return typedCode.Trim().Equals("the answer is -45", StringComparison.OrdinalIgnoreCase);
    }

    private bool CheckMultiplyTwoIntegers(string typedCode)
    {
        string regexPattern = GetRegexPatternForQuestion(2);
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }
}
