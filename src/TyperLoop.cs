/*
 * Runs an untimed quiz of five Java loop questions, shown when DialogueTrigger.npcHIT is "Cult1".
 * Keystrokes build typedLoopCode; Shift+Enter adds a newline and Enter submits. ValidateCode sends
 * the answer to one checker per question: most are case-insensitive Multiline regular expressions,
 * and one is a normalised text comparison. A correct answer advances the static index modulo 5,
 * sets isCorrect and loads BattleScene7. Skips draw on a static budget of two that only ResetSkips
 * refills.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TyperLoop : MonoBehaviour
{
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;

    private string typedLoopCode = string.Empty;
    private bool isLoopCodeComplete = false;
    /// <summary>
    /// Set to 1 on a correct answer and cleared in Start; static, so the value outlives the switch
    /// to BattleScene7.
    /// </summary>
    public static int isCorrect;
    /// <summary>
    /// Static, so the question reached persists across scene loads; both the answer and skip paths
    /// keep it in 0 to 4 with the modulo.
    /// </summary>
    private static int currentLoopQuestionIndex = 0;
    private static int remainingSkips = 2; // Maximum number of skips

    public static void resetLoopCurrentQuestionIndex()
    {
        currentLoopQuestionIndex = 0;
        ResetSkips(); // Ensure skips are reset when question index is reset
    }

    /// <summary>
    /// With skips left, one is spent and the index moves on. For Cult1 the skipped turn is flagged
    /// and BattleScene7 is loaded; otherwise the next prompt is shown here. At zero only the
    /// message is shown.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;

            // Move to the next question
            currentLoopQuestionIndex = (currentLoopQuestionIndex + 1) % 5;

            if (DialogueTrigger.npcHIT == "Cult1")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene7");
            }
            else
            {
                SetCurrentLoopCode();
            }

            // Update skip display after skipping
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
        // Skips are not refilled here: the two skips last until a lost battle resets the topic.

        UpdateSkipDisplay(); // Ensure the skip display is updated when the scene starts

        Debug.Log($"npcHIT: {DialogueTrigger.npcHIT}");

        // Only the Cult1 encounter sets a prompt; for any other value the question text is left as
        // it was.
        if (DialogueTrigger.npcHIT == "Cult1")
        {
            SetCurrentLoopCode();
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
    /// Shows the prompt for the static index, clears the input and reopens key reading. The skip
    /// count is drawn last, since displayMistakesOutput was just emptied.
    /// </summary>
    private void SetCurrentLoopCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentLoopQuestion(currentLoopQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedLoopCode = string.Empty;
        isLoopCodeComplete = false;

         UpdateSkipDisplay();
    }

    public string GetPromptForCurrentLoopQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Create a for loop statement where int i = 0 and it will print \"FIREBALL\" 5 times.\npublic class Main {\n    public static void main(String[] args) {\n         ___________________ {\n         System.out.println(\"FIREBALL\");{\n    }\n}";
            case 1:
                return "Analyze the code and input the output:\npublic class Main {\n    public static void main(String[] args) {\n        for (int i = 5; i > 0; i--) {\n            System.out.println(i);\n        }\n    }\n}\n\nWhat will be printed?";
            case 2:
                return "Fill in the missing code to make the loop print \"It will be printed 10 times\":\npublic class Main {\n    public static void main(String[] args) {\n         // your code here\n    }\n}";
            case 3:
                return "fill the blank code\npublic class Main {\n    public static void main(String[] args) {\n       int counter = 10; \n        for (int i = 1; _________ ________) {\n            System.out.println(counter); //it will count from 1 to 10\n        }\n    }\n";
            case 4:
                return "Analyze the code and input the output:\npublic class Main {\n    public static void main(String[] args) {\n       int manaleft = 20; \n        for (int manacost = 20; manacost >= manaleft; manaleft++) {\n            System.out.println(\"HEAL 50\");\n        }\n    }\n";
            default: 
                Debug.Log("Typer Loop Unknown Q");
                return "Unknown question.";
        }
    }

    /// <summary>
    /// Stops reading keys once an answer is accepted, until SetCurrentLoopCode clears the flag.
    /// </summary>
    void Update()
    {
        if (!isLoopCodeComplete)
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
            if (letter != '\b' && letter != '\n') // Not backspace or Enter
            {
                EnterLetter(letter.ToString());
            }
        }

        // GetKeyDown fires once per press. With either Shift held, Enter adds a newline, which the
        // output question's normaliser turns into a space.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Shift + Enter pressed, allow new line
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
        typedLoopCode += typedLetter;
        playerInputOutput.text = typedLoopCode;
    }

    private void RemoveLetter()
    {
        if (typedLoopCode.Length > 0)
        {
            typedLoopCode = typedLoopCode.Substring(0, typedLoopCode.Length - 1);
            playerInputOutput.text = typedLoopCode;
        }
    }

    private void SubmitAnswer()
    {
        UpdateCodeOutput();
    }

    /// <summary>
    /// Echoes the answer. On a match it marks the answer complete, advances the index and sets
    /// isCorrect; for Cult1 BattleScene7 is requested, and in every case the next prompt is
    /// prepared. A miss keeps the text for editing and, unless the text is empty, shows "Keep
    /// trying!".
    /// </summary>
    private void UpdateCodeOutput()
    {
        playerInputOutput.text = typedLoopCode;

        if (ValidateCode(typedLoopCode, currentLoopQuestionIndex))
        {
            isLoopCodeComplete = true;
            sample.text = "Correct!";
            currentLoopQuestionIndex = (currentLoopQuestionIndex + 1) % 5;
            isCorrect = 1;
            if (DialogueTrigger.npcHIT == "Cult1")
            {
                SceneManager.LoadScene("BattleScene7");
            }
            SetCurrentLoopCode();
        }
        else
        {
            if (typedLoopCode.Length >= 1)
            {
                sample.text = "Keep trying!";
            }
        }
    }

    /// <summary>
    /// Dispatches on the question index; any index outside 0 to 4 counts as wrong.
    /// </summary>
    public bool ValidateCode(string typedCode, int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return CheckLoopStatement1(typedCode);
            case 1:
                return CheckLoopOutput(typedCode);
            case 2:
                return CheckLoopStatement2(typedCode);
            case 3:
                return CheckLoopStatement3(typedCode);
            case 4:
                return CheckLoopStatement4(typedCode);
            default:
                return false;
        }
    }

    private bool CheckLoopStatement1(string typedCode)
    {
        // Only the loop header is checked, and it may appear anywhere in the answer, for example
        // for (int i = 0; i < 5; i++). That header runs the body 5 times, for i = 0 to 4.
        string regexPattern = @"for\s*\(\s*int\s+i\s*=\s*0\s*;\s*i\s*<\s*5\s*;\s*i\+\+\s*\)";
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// The loop counts i down from 5 while i &gt; 0, printing 5, 4, 3, 2, 1. After normalising, the
    /// answer must equal that sequence exactly, ignoring case.
    /// </summary>
    private bool CheckLoopOutput(string typedCode)
    {
        string normalizedInput = NormalizeInput(typedCode);
        string expectedOutput = "5 4 3 2 1";
        return normalizedInput.Equals(expectedOutput, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Example: "5\n4,3  2\n1" becomes "5 4 3  2 1" after the first replace and "5 4 3 2 1" after
    /// the second.
    /// </summary>
    private string NormalizeInput(string input)
    {
        // Remove new lines and replace multiple spaces with a single space
        string withoutNewlines = Regex.Replace(input, @"[\n,]+", " "); // Replace new lines and commas with space
        string normalized = Regex.Replace(withoutNewlines, @"\s+", " "); // Replace multiple spaces with a single space
        return normalized.Trim();
    }

    private bool CheckLoopStatement2(string typedCode)
    {
        // Requires the full loop and its body. The semicolons must follow 1 and 10 directly, while
        // other tokens allow spacing. With i starting at 1 and i <= 10, the line prints ten times.
        string regexPattern = @"for\s*\(\s*int\s*i\s*=\s*1;\s*i\s*<=\s*10;\s*i\+\+\s*\)\s*\{\s*System\.out\.println\s*\(\s*""It will be printed 10 times""\s*\)\s*;\s*\}";
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    private bool CheckLoopStatement3(string typedCode)
    {
        // Fills the two blanks after i = 1: with counter at 10, i <= counter runs i from 1 to 10.
        string regexPattern = @"i\s*<=\s*counter\s*;\s*i\+\+";
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    private bool CheckLoopStatement4(string typedCode)
    {
        // The loop body runs once. manacost 20 >= manaleft 20 holds, manaleft becomes 21, then 20
        // >= 21 fails, so the output is a single HEAL 50.
        string regexPattern = @"HEAL\s*50";
        return Regex.IsMatch(typedCode, regexPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }
}
