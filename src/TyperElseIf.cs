/*
 * Runs a five-question typing quiz on Java if-else code. Update collects keystrokes, and Enter
 * checks the trimmed answer against the current question's regular expression. A correct answer
 * sets the static isCorrect flag and moves the static question index on, and when
 * DialogueTrigger.npcHIT is "Miner2" it also loads BattleScene5. A wrong answer shows the whole
 * input in red together with the expected pattern. In the Miner2 encounter, Start disables the
 * TyperIf component on typerIfObject, which stops its Update from reading the same keystrokes. The
 * two static skips persist across scene loads until a reset method runs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TyperElseIf : MonoBehaviour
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
    /// True once an answer matches. Update stops reading keys until the next prompt clears it.
    /// </summary>
    private bool isElseIfCodeComplete = false;
    public static int isCorrect;

    /// <summary>
    /// Static, so progress survives scene loads. Prompts exist for 0 to 4.
    /// </summary>
    private static int currentElseIfQuestionIndex = 0;
    string typedElseIfCode = string.Empty;
    /// <summary>
    /// Static skip budget, shared by every instance and kept across scene loads.
    /// </summary>
    private static int remainingSkips = 2;

    /// <summary>
    /// Returns to question 0 and restores both skips.
    /// </summary>
    public static void resetElseIfCurrentQuestionIndex()
    {
        currentElseIfQuestionIndex = 0;
        ResetSkips();
    }

    /// <summary>
    /// Object expected to carry a TyperIf component. It is looked up only in the Miner2 encounter.
    /// </summary>
    public GameObject typerIfObject;
    private TyperIf typerIf;

    // Start is called before the first frame update
    void Start()
    {
        // Cleared on each load, so only an answer given in this scene can set it.
        isCorrect = 0;
        UpdateSkipDisplay();

        if (DialogueTrigger.npcHIT == "Miner2")
        {
            typerIf = typerIfObject.GetComponent<TyperIf>();
            typerIf.enabled = false;
            SetCurrentElseIfCode();
        }
    }

    /// <summary>
    /// Shows the current prompt, empties the buffer and its display, and unlocks input.
    /// UpdateSkipDisplay then refills the cleared message line with the skip count.
    /// </summary>
    void SetCurrentElseIfCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentElseIfQuestion(currentElseIfQuestionIndex); 
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedElseIfCode = string.Empty;
        isElseIfCodeComplete = false;
        UpdateSkipDisplay();
    }

    /// <summary>
    /// Index 5, reached after the fifth correct answer, falls through to the default branch.
    /// </summary>
    public string GetPromptForCurrentElseIfQuestion(int index)
    {
        switch (index)
        {
            case 0: return 
                    "Complete the if-else code so that it will print 'Still proud of you'\n\n" +
                    "public class Main {\n" +
                    "    public static void main(String[] args) {\n" +
                    "        int score = 85;\n" +
                    "        int passingScore = 90;\n" +
                    "        if (_____ _____ _______) { // first line of code\n" +
                    "            System.out.println(\"You aced it!\");\n" +
                    "        } else {\n" +
                    "            System.out.println(\"___________\"); // second line of code\n" +
                    "        }\n" +
                    "    }\n" +
                    "}";

            case 1: return "Analyze the following code and input the outcome: (only the answer)\n\n" +
                            "public class Main {\n" +
                                "    public static void main(String[] args) {\n" +
                                    "        double priceOfApple = 35.50;\n" +
                                    "        double budget = 35.00;\n" +
                                    "        double customer = budget;\n" +
                                    "        if (customer >= priceOfApple) {\n" +
                                        "            System.out.println(\"I can buy the apple\");\n" +
                                    "        } else {\n" +
                                        "            System.out.println(\"I cannot buy the apple\");\n" +
                                    "        }\n" +
                                "    }\n" +
                            "}";

            case 2: return "What will be printed when the following code runs? (only the answer)\n\n" +
                        "if (temperature > 30) {\n" +
                        "    System.out.println(\"It's hot!\");\n" +
                        "} else {\n" +
                        "    System.out.println(\"It's cold!\");\n" +
                        "}\n\n" +
                        "What is the expected output if temperature = 25?";

            case 3: return "Fill in the blank codes\n\n" +
                            "public class Main {\n" +
                            "    public static void main(String[] args) {\n" +
                            "        double Target = 23.23; //condition\n" +
                            "        double Get = 22.00;\n" +
                            "        if (_____ _____ _______) { // \n" +  
                            "            System.out.println(\"you get it\");\n" +
                            "        } else {\n" +
                            "            System.out.println(\"Did not reach the target\");\n" +
                            "        }\n" +
                            "    }\n" +
                            "}";
            case 4: return "What would be the output? (only the answer)\n\n" +
                    "    int numOFGuest = 70; \n" +
                    "    int Capacity = 100; \n"+
                    " if (numOFGuest > Capacity) {\n"  +
                    "    System.out.println(\"It's good to go \");\n" +
                    " } else {\n" +
                    "    System.out.println(\"Too much People\");\n";
            
            // Besides returning a fallback text, reaching here re-enables the TyperIf component
            // that Start disabled.
            default: 
                typerIf.enabled = true;
                Debug.Log("Typer ElseIf's Unknown Q");
                return "No more questions available.";
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keystrokes are read only until an answer is accepted.
        if(!isElseIfCodeComplete)
        {
             CheckInput();
            CheckBackspace();
        }
    }

    void CheckInput()

    {
       // inputString holds all characters typed since the last frame, and each one is appended in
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

        // Shift+Enter adds a line break, which question 0's pattern needs between the condition
        // and the message. Plain Enter submits.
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
        typedElseIfCode += typedLetter; 
        playerInputOutput.text = typedElseIfCode;
    }

    void RemoveLetter()
    {

        // Backspace with nothing typed has no effect.
        if (typedElseIfCode.Length > 0)
        {
            typedElseIfCode = typedElseIfCode.Substring(0, typedElseIfCode.Length - 1);
            playerInputOutput.text = typedElseIfCode;
        }
    }

    /// <summary>
    /// Validation sets isElseIfCodeComplete, which decides here whether to advance. On a miss, only
    /// the result text changes and the buffer stays for editing.
    /// </summary>
    void SubmitAnswer()
    {
        string highlightedInput = ValidateAndHighlightElseIfInput(typedElseIfCode, currentElseIfQuestionIndex);
        sample.text = highlightedInput;

        if (isElseIfCodeComplete)
        {
            // Incremented before the scene check, so when Start runs in the reloaded battle scene
            // it shows the next question.
            currentElseIfQuestionIndex++;
            isCorrect = 1;

            if (DialogueTrigger.npcHIT == "Miner2")
            {
                SceneManager.LoadScene("BattleScene5"); 
            }

            // Check if all questions are answered
            if (currentElseIfQuestionIndex < 5)
            {
                SetCurrentElseIfCode(); // Only proceed to next question if not done
            }
            else
            {
                // After the fifth correct answer the index is 5, so no new prompt is set and a
                // completion line is appended instead.
                sample.text += "\n<color=#00FF00>All questions completed!</color>";
            }
        }
    }

    private string ValidateAndHighlightElseIfInput(string typedInput, int questionIndex)
    {
        string pattern = GetRegexPatternForQuestion(questionIndex);
        string highlightedInput;

        // Trim drops surrounding whitespace, including a trailing Shift+Enter line break. The
        // pattern has no anchors, so it can also match inside longer text.
        if (Regex.IsMatch(typedInput.Trim(), pattern, RegexOptions.IgnoreCase))
        {
            highlightedInput = "<color=#00FF00>" + typedInput + "</color>";
            isElseIfCodeComplete = true;
        }
        else
        {
            highlightedInput = ProvideErrorFeedback(typedInput, pattern);
            isElseIfCodeComplete = false;
        }

        return highlightedInput;
    }

    /// <summary>
    /// Shows the entire input in red plus the raw regex text, without any per-character comparison.
    /// </summary>
    private string ProvideErrorFeedback(string typedInput, string pattern)
    {
        string feedback = "Incorrect input. Try again:\n";
        feedback += "<color=#FF0000>" + typedInput + "</color>";
        feedback += "\nExpected pattern:\n" + pattern;
        return feedback;
    }

    private string GetRegexPatternForQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0: 
                // Needs at least one line break between the condition and the message. For
                // example, score > passingScore, then Shift+Enter, then Still proud of you
                // matches, while the same words on one line do not.
                return @"\s*score\s*>\s*passingScore\s*\n\s*Still\s+proud\s+of\s+you\s*";
            case 1: 
                return @"I\s+cannot\s+buy\s+the\s+apple(\n\s*)*";
            case 2: 
                // Accepts a straight or curly apostrophe with optional spaces round it, so It's
                // cold! and It ’s cold! both pass.
                return @"It\s*['’]s\s+cold!\s*(\n\s*)*";
            case 3: 
                // With IgnoreCase, Get >= Target matches even though the pattern writes target in
                // lower case.
                return @"Get\s*>=\s*target";
            case 4: 
                // 70 is not greater than 100, so the else text prints. IsMatch only looks for the
                // pattern inside the input, so the rest of the typed text does not affect the
                // result.
                return @"Too\s*much\s*People";
            default: return string.Empty;
        }
    }

    public static void ResetSkips()
    {
        remainingSkips = 2;
    }

    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}"; // Always show remaining skips
    }

    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            // Spends a skip and moves to the next question, wrapping from 4 back to 0.
            remainingSkips--;
            currentElseIfQuestionIndex = (currentElseIfQuestionIndex + 1) % 5;
            // In the Miner2 fight a skip ends the typing turn: the battle is told the turn was
            // skipped and the battle scene is reloaded.
            if (DialogueTrigger.npcHIT == "Miner2")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene5");
            }
            else
            {
                SetCurrentElseIfCode(); // Move to next question after skip
            }
                
            // Refreshes the message line with the reduced count.
            UpdateSkipDisplay();
        }
        else
        {
            // With no skips left, the question and the index stay unchanged.
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

}
