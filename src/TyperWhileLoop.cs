/*
 * Runs a five-question Java while-loop typing quiz. Update collects keystrokes into a buffer,
 * Enter submits it, and a regex for the current question decides whether the answer is accepted.
 * The question index and skip count are static, so they carry over across scene loads until
 * resetWhileLoopCurrentQuestionIndex or ResetSkips restores them. When npcHIT is "Cult2", an
 * accepted answer or a skip loads BattleScene8, with isCorrect and BattleSystem.playerSkippedTurn
 * recording which one happened. Otherwise the next prompt is shown in place and the buffer is
 * cleared.
 */
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TyperWhileLoop : MonoBehaviour
{
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;

    /// <summary>
    /// Everything typed for the current question, including Shift+Enter newlines;
    /// SetCurrentWhileLoopCode empties it.
    /// </summary>
    private string typedWhileLoopCode = "";
    /// <summary>
    /// While true, Update reads no keys; SetCurrentWhileLoopCode sets it back to false for the next
    /// question.
    /// </summary>
    private bool isWhileLoopCodeComplete = false;
    /// <summary>
    /// Stays in 0..4, because every increment wraps with % 5; as a static, it lets a later instance
    /// resume at the question reached.
    /// </summary>
    private static int currentWhileLoopQuestionIndex = 0;
    /// <summary>
    /// Static for the same reason; only ResetSkips and resetWhileLoopCurrentQuestionIndex give two
    /// skips again.
    /// </summary>
    private static int remainingSkips = 2;
    public Text sample;
    /// <summary>
    /// Set to 0 in Start and to 1 on an accepted answer; nothing here sets it back in between.
    /// </summary>
    public static int isCorrect;
    private TyperLoop typerLoop;
    public GameObject typerLoopGo;

    /// <summary>
    /// Restores both quiz statics together: question 0 and two skips.
    /// </summary>
    public static void resetWhileLoopCurrentQuestionIndex()
    {
        currentWhileLoopQuestionIndex = 0;
        ResetSkips();

    }

    public void OnSkipButtonClick()
    {
        // At zero skips nothing advances; only the message changes.
        if (remainingSkips > 0)
        {
            remainingSkips -= 1;
            // Wraps like an answer does, so skipping question 4 returns to question 0.
            currentWhileLoopQuestionIndex = (currentWhileLoopQuestionIndex + 1) % 5;
            // In the Cult2 encounter, a skip costs the battle turn and leaves for BattleScene8;
            // elsewhere it just shows the next prompt.
            if(DialogueTrigger.npcHIT == "Cult2")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene8");
            }
            else
            {
                SetCurrentWhileLoopCode();
            }
            
            UpdateSkipDisplay();
        }
        else
        {
            // This text replaces the skip count until the next UpdateSkipDisplay call.
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    public static void ResetSkips()
    {
        remainingSkips = 2;
    }

    void Start()
    {
        isCorrect = 0;
        UpdateSkipDisplay();

        // Only for Cult2 does this component fetch TyperLoop, disable it and show a prompt;
        // otherwise it leaves the prompt text untouched.
        if (DialogueTrigger.npcHIT == "Cult2")
        {
            typerLoop = typerLoopGo.GetComponent<TyperLoop>();
            typerLoop.enabled = false;
            SetCurrentWhileLoopCode();

        }
    }
    void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}";
    }

    /// <summary>
    /// Moves to the question at the current index and clears the per-question state; clearing the
    /// completion flag lets Update read keys again.
    /// </summary>
    void SetCurrentWhileLoopCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentWhileLoopQuestion(currentWhileLoopQuestionIndex);
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedWhileLoopCode = string.Empty;
        isWhileLoopCodeComplete = false;
        UpdateSkipDisplay();
    }

    /// <summary>
    /// Indexes 0..4 each map to a prompt; the default branch also re-enables TyperLoop.
    /// </summary>
    public string GetPromptForCurrentWhileLoopQuestion(int index)
    {
        switch (index)
        {
            case 0:
                return "Create a while loop statement where y = 10, and it will print \"CHARGE\" 10 times.\npublic class Main {\n    public static void main(String[] args) {\n        int y = 10;\n        ________ {\n        System.out.println(\"______\");{\n        _____{\n    }\n}";
            case 1:
                return "Analyze the code and input the output:\npublic class Main {\n    public static void main(String[] args) {\n        int Amountofdmg = 20;\n        int EnemyHp = 22;\n        while (Amountofdmg < EnemyHp) {\n            System.out.println(\"enemy hit\");\n            Amountofdmg++;\n        }\n        System.out.println(\"enemy dead\");\n    }\n}\n\nWhat will be printed?";
            case 2:
                return "Complete the code to make the while loop decrement mana and print the status until it's depleted to 0 \npublic class Main {\n    public static void main(String[] args) {\n        int manaleft = 10;\n        while (_______); {" +
                       "        System.out.println(\"Manaleft:\" + manaleft);\n        manaleft--;\n    }\n}";
            case 3:
                return "Fill the blank code:\npublic class Main {\n    public static void main(String[] args) {\n        int AmountNum = 1;\n        int Newcounter = 10;         " + 
                       "______________ {\n        System.out.println(AmountNum);\n        AmountNum++;   //the number must count 1 to 10         }\n    }}";
            case 4:
                return "Fill the blank code:\npublic class Main {\n    public static void main(String[] args) {\n        int LargeAmount = 10;\n        int NewCounter = 1;         " +
                       "______________ {\n        System.out.println(AmountNum);\n        LargeAmount--;   //the number must count 10 to 1         }\n    }}";
            default:
                Debug.Log("Typer While Unknown Q");
                typerLoop.enabled = true;
                return "Unknown question.";
        }
    }

    /// <summary>
    /// Returns rich-text markup: the whole input in green when accepted, otherwise a per-character
    /// colouring against the sample answer.
    /// </summary>
    string ValidateAndHighlightWhileLoopInput(string typedInput, int questionIndex)
    {
        string regexPattern = GetRegexPatternForWhileLoopQuestion(questionIndex);
        string highlightedInput = string.Empty;

        // IsMatch has no anchors and ignores case, so text around a match still passes; for
        // example "WHILE(y>0)CHARGE y--" is accepted for question 0.
        if (Regex.IsMatch(typedInput, regexPattern, RegexOptions.IgnoreCase))
        {
            highlightedInput = $"<color=#00FF00>{typedInput}</color>";
            isWhileLoopCodeComplete = true;
            // Like a skip this increment wraps, so after question 4 the index returns to 0.
            currentWhileLoopQuestionIndex = (currentWhileLoopQuestionIndex + 1) % 5;
            isCorrect = 1;
            // SceneManager.LoadScene takes effect after this frame, so SetCurrentWhileLoopCode
            // below still runs and prepares the next question.
            if (DialogueTrigger.npcHIT == "Cult2")
            {
                SceneManager.LoadScene("BattleScene8");
            }

            SetCurrentWhileLoopCode();
        }
        else
        {
            // Per-character colouring compares against a sample answer, so only characters that
            // equal it at the same position stay uncoloured.
            string expectedAnswer = GetExpectedAnswerForWhileLoopQuestion(questionIndex);
            // Example: for expected "manaleft >= 0", the typed "manaleft > 0" matches through
            // index 9; index 10 (' ' vs '=') and index 11 ('0' vs ' ') turn red, and any
            // characters past the expected length are red too.
            for (int i = 0; i < typedInput.Length; i++)
            {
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
    /// These sample answers only drive the colouring; acceptance is decided by the regex patterns.
    /// </summary>
    string GetExpectedAnswerForWhileLoopQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "while (y > 0) CHARGE y--;";
            case 1:
                return "enemy hit\nenemy hit\nenemy dead";
            case 2:
                return "manaleft >= 0";
            case 3:
                return "while (AmountNum <= Newcounter)";
            case 4:
                return "while (LargeAmount >= NewCounter)";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Each pattern allows optional whitespace between tokens; the index passed in always stays
    /// within 0..4.
    /// </summary>
    string GetRegexPatternForWhileLoopQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return @"while\s*\(\s*y\s*>\s*0\s*\)\s*CHARGE\s*y\s*--\s*;?";
            case 1:
                // \s matches newlines, so answers entered one per line with Shift+Enter or on one
                // line both pass, and commas between the phrases are optional.
                return @"enemy\s*hit\s*,?\s*enemy\s*hit\s*,?\s*enemy\s*dead\s*(\n\s*)*";
            case 2:
                return @"manaleft\s*>=\s*0";
            case 3:
                return @"while\s*\(\s*AmountNum\s*<=\s*Newcounter\s*\)";
            case 4:
                return @"while\s*\(\s*LargeAmount\s*>=\s*NewCounter\s*\)";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The result goes to sample, not to playerInputOutput, which keeps showing the raw typed text.
    /// </summary>
    private void SubmitAnswer()
    {
        string isValid = ValidateAndHighlightWhileLoopInput(typedWhileLoopCode, currentWhileLoopQuestionIndex);
        sample.text = isValid;
    }

    private void EnterLetter(string typedLetter)
    {
        typedWhileLoopCode += typedLetter;
        playerInputOutput.text = typedWhileLoopCode;
    }

    void RemoveLetter()
    {
        // Guards the empty buffer, where Substring with length -1 would throw.
        if (typedWhileLoopCode.Length > 0)
        {
            typedWhileLoopCode = typedWhileLoopCode.Substring(0, typedWhileLoopCode.Length - 1);
            playerInputOutput.text = typedWhileLoopCode;
        }
    }

    private void Update()
    {
        // Once an answer is accepted, keystrokes stop being read until the next question is set.
        if (!isWhileLoopCodeComplete)
        {
            CheckInput();
            CheckBackspace();
        }
    }

    private void CheckInput()
    {
        // inputString holds the characters typed since the previous frame, so several may arrive
        // at once.
        string input = Input.inputString;
        for (int i = 0; i < input.Length; i++)
        {
            char typedChar = input[i];
            // Character 8 is backspace inside Input.inputString and '\n' is Enter; they are skipped
            // here and handled once below instead.
            if (typedChar == 8 || typedChar == '\n')
            {
                continue;
            }

            EnterLetter(typedChar.ToString());
        }

        // Shift+Enter inserts a newline for multi-line answers such as question 1's output; plain
        // Enter submits.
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
        // GetKeyDown fires once per press, so holding Backspace removes a single character.
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            RemoveLetter();
        }
    }
}
