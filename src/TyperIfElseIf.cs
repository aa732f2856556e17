/*
 * Runs an untimed quiz of five Java if/else questions, shown when DialogueTrigger.npcHIT is
 * "Miner3". Update collects keystrokes into typedIfElseIfCode; Shift+Enter adds a newline and
 * plain Enter submits. The answer is matched against an unanchored, case-insensitive pattern, and
 * a match advances the static index modulo 5, sets isCorrect and loads BattleScene6. Skips are
 * limited by a static counter shared across scene loads, which only ResetSkips refills. Start
 * disables the TyperElseIf component found on typerElseIfObject before showing the first prompt.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TyperIfElseIf : MonoBehaviour
{
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;

    private string typedIfElseIfCode = string.Empty;
    private bool isIfElseIfCodeComplete = false;
    /// <summary>
    /// Set to 1 on a correct answer and to 0 in Start; a skip leaves it unchanged.
    /// </summary>
    public static int isCorrect;
    /// <summary>
    /// Fetched from typerElseIfObject in Start, and only in the Miner3 case; until then it is null.
    /// </summary>
    private TyperElseIf typerElseIf;
    public GameObject typerElseIfObject;
    /// <summary>
    /// Static, so progress carries across the load of BattleScene6 and back; the modulo in both the
    /// answer and skip paths keeps it in 0 to 4.
    /// </summary>
    private static int currentIfElseIfQuestionIndex = 0;
    /// <summary>
    /// Starts at 2 and is restored to 2 by ResetSkips and resetIfElseIfCurrentQuestionIndex.
    /// </summary>
    private static int remainingSkips = 2; // Maximum number of skips

    /// <summary>
    /// Puts the topic back to its first question and refills the skips in one call.
    /// </summary>
    public static void resetIfElseIfCurrentQuestionIndex()
    {
        currentIfElseIfQuestionIndex = 0;
        ResetSkips(); // Ensure skips are reset when question index is reset
    }

    /// <summary>
    /// With skips left, spends one and advances the index. In the Miner3 case the skipped turn is
    /// flagged and BattleScene6 is loaded; otherwise the next prompt is shown here. At zero skips
    /// nothing advances and only the message changes. Example: starting from 2, two clicks leave 0
    /// and the third shows the message.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;

            // Move to the next question
            currentIfElseIfQuestionIndex = (currentIfElseIfQuestionIndex + 1) % 5;

            if (DialogueTrigger.npcHIT == "Miner3")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene6");
            }
            else
            {
                SetCurrentIfElseIfCode();
            }

            // Update skip display after skipping
            UpdateSkipDisplay();
        }
        else
        {
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    public static void ResetSkips()
    {
        remainingSkips = 2; // Reset skips for each new NPC encounter
    }

    void Start()
    {
        isCorrect = 0;
        // Skips are not refilled here, so the two-skip limit applies per topic, not per scene
        // load.

        UpdateSkipDisplay(); // Ensure the skip display is updated when the scene starts

        if (DialogueTrigger.npcHIT == "Miner3")
        {
            // typerElseIfObject must carry a TyperElseIf component, because the next line sets
            // enabled on whatever GetComponent returns.
            typerElseIf = typerElseIfObject.GetComponent<TyperElseIf>();
            typerElseIf.enabled = false;
            SetCurrentIfElseIfCode();
        }
    }

    /// <summary>
    /// Writes into the same field that SetCurrentIfElseIfCode clears and that the out-of-skips
    /// message uses, so the count reappears whenever a prompt is shown.
    /// </summary>
    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }

    /// <summary>
    /// Shows the prompt for the static index, empties the input and resets the completion flag so
    /// Update reads keys again. UpdateSkipDisplay runs last because the line clearing
    /// displayMistakesOutput would otherwise erase the count.
    /// </summary>
    private void SetCurrentIfElseIfCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentIfElseIfQuestion(currentIfElseIfQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedIfElseIfCode = string.Empty;
        isIfElseIfCodeComplete = false;

        UpdateSkipDisplay();
    }

    /// <summary>
    /// Returns the question text for indices 0 to 4.
    /// </summary>
    public string GetPromptForCurrentIfElseIfQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Complete the following code. The value of A is higher than 10\n\nif (_______) {\n    System.out.println(\"_________________________\");\n} _______ {\n    System.out.println(\"This number is lower than 10\");\n}";
            case 1:
                return "Analyze the following code and guess the output: (only the answer)\n\npublic class Main {\n    public static void main(String[] args) {\n        int section = 12;\n        if (section >= 12) {\n            System.out.println(\"You are a Senior\");\n        }\n        if (section < 12) {\n            System.out.println(\"You are a Junior\");\n        }\n    }\n}\n\nWhat will be printed?";
            case 2:
                return "Complete the following code:\n\nIf m > 20, print 'You are richer than me', if m == 20 print 'We are the same', otherwise print 'You are poorer than me'.\npublic class Main {\n    public static void main(String[] args) {\n        int m = 30;\n        if (__________) { // Fill in the blank\n            System.out.println(\"You are richer than me\");\n        } else if (__________) { // Fill in the blank\n            System.out.println(\"We are the same\");\n        } else {\n            System.out.println(\"You are poorer than me\");\n        }\n    }\n}";
            case 3:
                return "Analyze the following code and guess the output: (only the answer)\n\npublic class Main {\n    public static void main(String[] args) {\n        int Firstnum = 12;\n        int Secondnum = 13;\n        int Thirdnum = 14;\n        int AlladdedNum = Firstnum + Secondnum + Thirdnum + 15 ;\n        if (AlladdedNum >= 30) {\n            System.out.println(\"Very low number\");\n        }\n        else if (AlladdedNum == 54) {\n            System.out.println(\"this is the exact number\");\n        }\n        } else {\n            System.out.println(\"Unknown number\");\n    }\n}\n\nWhat will be printed?";
            case 4:
                return "fill in the blank code\n\npublic class Main {\n    public static void main(String[] args) {\n        double Miles = 25.30;\n        double Reach = 45.03;\n        if (______  ______) {\n            System.out.println(\"its reach\");\n        }\n        else if (Miles == 30.50) {\n            System.out.println(\"Gas stop\");\n        }\n        } else {\n            System.out.println(\"Almost on the Gas station\");\n    }\n}\n\n";
            default: 
                Debug.Log("Typer IfElseIf Unknown Q");
                // typerElseIf is assigned only in Start for "Miner3"; answers and skips keep the
                // index within 0 to 4, so this case is not reached for any other NPC.
                typerElseIf.enabled = false;
                return "Unknown question.";
        }
    }

    /// <summary>
    /// Stops reading keys once an answer is accepted; SetCurrentIfElseIfCode clears the flag again.
    /// </summary>
    void Update()
    {
        if (!isIfElseIfCodeComplete)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    private void CheckInput()
    {
        string input = Input.inputString;
        foreach (char letter in input)
        {
            // Backspace and Enter are taken from GetKeyDown below, so the '\b' and '\n'
            // characters in inputString are skipped to avoid a double effect.
            if (letter != '\b' && letter != '\n') // Not backspace or Enter
            {
                EnterIfElseIfLetter(letter.ToString());
            }
        }

        // Enter is read with GetKeyDown, so it fires once per press. Holding either Shift turns it
        // into a newline in the answer instead of a submission.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Shift + Enter pressed, allow new line
                EnterIfElseIfLetter("\n");
            }
            else
            {
                // Enter or Return key pressed, submit the answer
                SubmitAnswer();
            }
        }
    }

    private void CheckBackspace()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            RemoveIfElseIfLetter();
        }
    }

    private void EnterIfElseIfLetter(string typedLetter)
    {
        typedIfElseIfCode += typedLetter;
        playerInputOutput.text = typedIfElseIfCode;
    }

    private void RemoveIfElseIfLetter()
    {
        if (typedIfElseIfCode.Length > 0)
        {
            typedIfElseIfCode = typedIfElseIfCode.Substring(0, typedIfElseIfCode.Length - 1);
            playerInputOutput.text = typedIfElseIfCode;
        }
    }

    /// <summary>
    /// Shows the result of checking the current answer in the sample field. On a wrong answer the
    /// typed text is kept so it can be edited.
    /// </summary>
    private void SubmitAnswer()
    {
        string result = ValidateAndHighlightIfElseIfInput(typedIfElseIfCode, currentIfElseIfQuestionIndex);
        sample.text = result;
    }

    /// <summary>
    /// On a match, the answer is echoed in green rich-text tags, the index moves on and isCorrect
    /// becomes 1. In the Miner3 case BattleScene6 is loaded, and in every case the next prompt is
    /// set up. On a miss, the text shows the input and the pattern instead.
    /// </summary>
    private string ValidateAndHighlightIfElseIfInput(string typedInput, int questionIndex)
    {
        string regexPattern = GetRegexPatternForIfElseIfQuestion(questionIndex);
        string result = string.Empty;

        if (Regex.IsMatch(typedInput, regexPattern, RegexOptions.IgnoreCase))
        {
            result = $"<color=#00FF00>{typedInput}</color>"; // Set text color to green
            isIfElseIfCodeComplete = true;
            // Like the skip path this wraps, so after question 4 the index returns to 0.
            currentIfElseIfQuestionIndex = (currentIfElseIfQuestionIndex + 1) % 5;
            isCorrect = 1;
            if (DialogueTrigger.npcHIT == "Miner3")
            {
                SceneManager.LoadScene("BattleScene6");
            }
            // Runs after the LoadScene request as well, so the next prompt is prepared and key
            // reading reopens whichever path was taken.
            SetCurrentIfElseIfCode();
        }
        else
        {
            result = ProvideErrorFeedback(typedInput, regexPattern);
        }

        return result;
    }

    /// <summary>
    /// Puts the raw regular expression into the message, so the player sees the pattern text
    /// itself, such as Very\s+low\s+number.
    /// </summary>
    private string ProvideErrorFeedback(string typedInput, string pattern)
    {
        return $"Incorrect input. You typed:\n{typedInput}\nExpected pattern:\n{pattern}";
    }

    /// <summary>
    /// Patterns have no anchors, so IsMatch succeeds when they occur anywhere in the answer; extra
    /// text before or after is allowed.
    /// </summary>
    private string GetRegexPatternForIfElseIfQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                // Expects the condition, the printed sentence and else in that order, separated by
                // spaces or commas, for example "A > 10, This number is higher than 10, else".
                return @"\s*A\s*>\s*10\s*[,\s]*This\s+number\s+is\s+higher\s+than\s+10\s*[,\s]*else\s*";
            case 1:
                // With section at 12, only the first condition, section >= 12, holds, so the
                // expected output is "You are a Senior".
                return @"\s*You\s+are\s+a\s*Senior\s*(\n\s*)*";
            case 2:
                // The two blanks in order, as "m > 20, m == 20" or on separate lines; with m at 30
                // the first branch is the one that prints.
                return @"m\s*>\s*20\s*,?\s*m\s*==\s*20\s*,?\s*(\n\s*)*";
            case 3:
                // 12 + 13 + 14 + 15 = 54 is at least 30, so the first branch prints.
                return @"Very\s+low\s+number";
            case 4:
                // Accepts either Miles == Reach or Miles >= Reach for the two blanks in the first
                // condition.
                return @"Miles\s*([=]{2}|>=)\s*Reach";
            default:
                return string.Empty;
        }
    }
}
