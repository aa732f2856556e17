/*
 * Runs a five-question typing quiz on Java do-while loops. Update collects keystrokes into a
 * buffer that is shown on screen, and Enter checks that buffer against the current question's
 * regular expression. A match sets the static isCorrect flag and advances the static question
 * index, and when DialogueTrigger.npcHIT is "Cult3" it also loads BattleScene9. A miss shows the
 * input with every character that differs from a sample answer in red. The question index and the
 * two skips are static, so they carry over between scene loads until
 * resetDoWhileLoopCurrentQuestionIndex is called.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TyperDoWhileLoop : MonoBehaviour
{
    /// <summary>
    /// UI targets: the typed buffer, the skip count or messages, the question prompt, and the
    /// submit result, which uses rich-text color tags.
    /// </summary>
    public Text playerInputOutput;
    public Text displayMistakesOutput;
    public Text syntaxToTypeOutput;
    public Text sample;

    /// <summary>
    /// Set when an answer matches. While it is true, Update ignores the keyboard until
    /// SetCurrentDoWhileLoopCode clears it again.
    /// </summary>
    private bool isDoWhileLoopCodeComplete = false;
    
    /// <summary>
    /// The player's answer so far. After every change it is copied to playerInputOutput.
    /// </summary>
    string typedDoWhileLoopCode = string.Empty;
    /// <summary>
    /// Static result flag: Start sets it to 0 and a correct answer sets it to 1, so other code can
    /// read the outcome of the turn.
    /// </summary>
    public static int isCorrect;

    /// <summary>
    /// Static, so the question reached survives scene reloads. Prompts exist only for 0 to 4.
    /// </summary>
    private static int currentDoWhileLoopQuestionIndex = 0;

    /// <summary>
    /// Puts the quiz back at question 0 and restores both skips.
    /// </summary>
    public static void resetDoWhileLoopCurrentQuestionIndex()
    {
        currentDoWhileLoopQuestionIndex = 0;
        ResetSkips();
    }

    public void OnSkipButtonClick()
    {
        if (remainingSkips > 0)
        {
            remainingSkips--;
            // Modulo 5 keeps the index among the five questions; skipping from 4 gives 0.
            currentDoWhileLoopQuestionIndex = (currentDoWhileLoopQuestionIndex + 1) % 5;
            // In the Cult3 fight a skip ends the typing turn: the battle is told the turn was
            // skipped and the battle scene is loaded. Anywhere else, the next prompt is shown in
            // place.
            if (DialogueTrigger.npcHIT == "Cult3")
            {
                BattleSystem.playerSkippedTurn = true;
                SceneManager.LoadScene("BattleScene9");
            }
            else
            {
                SetCurrentDoWhileLoopCode(); // Move to next question after skip
            }
                
            // Rewrites the message line, so the count shown drops by one.
            UpdateSkipDisplay();
        }
        else
        {
            displayMistakesOutput.text = "No more skips remaining!";
        }
    }

    /// <summary>
    /// Static like the question index, so the skips left are kept between scene loads until
    /// ResetSkips.
    /// </summary>
    private static int remainingSkips = 2; // Limit the number of skips for this typer only

    public static void ResetSkips()
    {
        remainingSkips = 2;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Cleared on every load, so a result from an earlier turn is not read as a new one.
        isCorrect = 0;
        UpdateSkipDisplay(); 

        // The prompt is filled in only for the Cult3 encounter. Otherwise the text fields keep
        // whatever the scene holds.
        if (DialogueTrigger.npcHIT == "Cult3")
        {
            SetCurrentDoWhileLoopCode();

        }
    }
    private void UpdateSkipDisplay()
    {
        displayMistakesOutput.text = $"Remaining skips: {remainingSkips}"; // Always show remaining skips
    }


    /// <summary>
    /// Shows the prompt for the current index, empties the buffer and its display, and unlocks
    /// input. The message line is cleared and then immediately refilled with the skip count.
    /// </summary>
    void SetCurrentDoWhileLoopCode()
    {
        syntaxToTypeOutput.text = GetPromptForCurrentDoWhileLoopQuestion(currentDoWhileLoopQuestionIndex); 
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedDoWhileLoopCode = string.Empty;
        isDoWhileLoopCodeComplete = false;
        UpdateSkipDisplay(); // Make sure skip display also refreshes with code change
    }
    
    /// <summary>
    /// Returns the prompt for an index. Any index outside 0 to 4, such as the 5 reached after the
    /// last correct answer, logs a message and returns a no-questions text.
    /// </summary>
    public string GetPromptForCurrentDoWhileLoopQuestion(int index)
    {
        switch (index)
        {
                case 0: return 
                        "Create a do-while loop statement where count = 1, and it will print \"FIREBALL\" 5 times.\n" +
                        "public class Main {\n" +
                        "    public static void main(String[] args) {\n" +
                        "        int count = 1;\n" +
                        "        ___{\n" +
                        "//first line of code" +
                        "        System.out.println(________); //second line of code\n" +
                        "        count++;\n" +
                        "        } __________//third line of code \n" +
                        "    }\n" +
                        "}";
                
                case 1: return "Analyze the code and input the output of the code:\n" +
                            "public class Main {\n" +
                                "    public static void main(String[] args) {\n" +
                                    "        int heal = 5;\n" +
                                    "        int health = 90;\n" +
                                    "        do {\n" +
                                        "            health += heal;\n" +
                                        "            System.out.println(\"Health: \" + health);\n" +
                                    "        } while (health < 100);\n" +
                                    "        System.out.println(\"Full health\");\n" +
                                "    }\n" +
                            "}";
                
                case 2: return "Complete the code to countdown from 5:\n" +
                        "public class Main {\n" +
                        "    public static void main(String[] args) {\n" +
                        "        int countdown = 5;\n" +
                        "        do {\n" +
                        "            System.out.println(countdown);\n" +
                        "            countdown--;\n" +
                        "        } ___________;\n" + // first line of code
                        "        System.out.println(\"BOOM!!\");\n" +
                        "    }\n" +
                        "}";

                case 3: return "Fill the blank codes\n" +
                            "public class Main {\n" +
                            "    public static void main(String[] args) {\n" +
                            "        int Burn = 1 ;\n" +
                            "        int Duration = 5 ;\n" +
                            "        do {\n" +
                            "            System.out.println(\"Burn\");\n" +
                            "            Burn++;\n" +
                            "        } ___________ //hint 0;\n" +
                            "    }\n" +
                            "}";

                case 4: return "What would be the output(only the answer)\n" +
                            "public class Main {\n" +
                            "    public static void main(String[] args) {\n" +
                            "        int Turn = 1;\n" +
                            "        int NumOfTurn = 1;\n" +
                            "        do {\n" +
                            "            System.out.println(\"HIT!\"); \n" +  // Print HIT first
                            "            Turn++;\n" +
                            "        } while (Turn == NumOfTurn);\n" +
                            "    }\n" +
                            "}";
                    
                default: 
                    Debug.Log("Typer Do While Unknown Q");
                    return "No more questions available.";
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keystrokes are read only until an answer is accepted.
        if(!isDoWhileLoopCodeComplete)
        {
             CheckInput();
            CheckBackspace();
        }
    }

    void CheckInput()

    {
       // inputString holds every character typed since the last frame, possibly several, and they
       // are appended in order.
       string typedLetter = Input.inputString;
        for (int i = 0; i < typedLetter.Length; i++)
        {
            char inputChar = typedLetter[i];
            // Backspace and Enter come through inputString as '\b' and '\n'; they are skipped here
            // and handled below, so one press does not act twice.
            if (inputChar != '\b' && inputChar != '\n') // Exclude backspace and Enter characters
            {
                EnterLetter(inputChar.ToString());
            }
        }

        // Enter on its own submits. Shift+Enter adds a line break instead, which lets a multi-line
        // answer such as question 1's be typed.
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
        typedDoWhileLoopCode += typedLetter; 
        playerInputOutput.text = typedDoWhileLoopCode;
    }

    void RemoveLetter()
    {

        // Backspace on an empty buffer does nothing.
        if (typedDoWhileLoopCode.Length > 0)
        {
            typedDoWhileLoopCode = typedDoWhileLoopCode.Substring(0, typedDoWhileLoopCode.Length - 1);
            playerInputOutput.text = typedDoWhileLoopCode;
        }
    }

    void SubmitAnswer()
    {
        string highlightedInput = ValidateAndHighlightWhileLoopInput(typedDoWhileLoopCode, currentDoWhileLoopQuestionIndex);
        sample.text = highlightedInput;
    }

    private string ValidateAndHighlightWhileLoopInput(string typedInput, int questionIndex)
    {
        // The patterns have no anchors and the input is not trimmed, so the answer only has to
        // appear somewhere in the text; for question 4, "it prints HIT! once" matches.
        string pattern = GetRegexPatternForWhileLoopQuestion(questionIndex);
        string highlightedInput = string.Empty;

        if (Regex.IsMatch(typedInput, pattern, RegexOptions.IgnoreCase))
        {
            highlightedInput = "<color=#00FF00>" + typedInput + "</color>";
            isDoWhileLoopCodeComplete = true;

            // Questions 0 to 4 advance; once all five are done, an answer still wins the turn.
            if (currentDoWhileLoopQuestionIndex < 5)
            {
                currentDoWhileLoopQuestionIndex++;
                isCorrect = 1;
                // The scene change takes effect after this frame, so the next prompt is still set
                // up on this object first.
                if (DialogueTrigger.npcHIT == "Cult3")
                {
                
                    SceneManager.LoadScene("BattleScene9"); 
                }
                SetCurrentDoWhileLoopCode();
            }
            else
            {
                highlightedInput += "\n<color=#00FF00>Congratulations! You've completed the challenge!</color>"; 
                isCorrect = 1;
                if (DialogueTrigger.npcHIT == "Cult3")
                {
                    SceneManager.LoadScene("BattleScene9");
                }
            }
        }
        else
        {
            // Compares the input by character position with a sample answer; characters equal to
            // it stay plain and all others turn red.
            string expectedAnswer = GetExpectedAnswerForWhileLoopQuestion(questionIndex);
            // Compares by position, so one wrong character shifts everything after it. For
            // question 2, typing while (countdown >= 0) fails the regex; characters 0 to 17 match
            // "while (countdown >", but '=' at 18 and every later character are marked red.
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
    /// Sample answers used only for the red marking. The regex, not these strings, decides whether
    /// an answer is correct.
    /// </summary>
    private string GetExpectedAnswerForWhileLoopQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            case 0:
                return "do \"FIREBALL\" while (count <= 5);";
            case 1:
                return "Health: 95\nHealth: 100\nFull health";
            case 2:
                return "while (countdown > 0)";
            case 3:
                return "while (Burn <= Duration);";
            case 4:
                return "HIT!";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Matching ignores case. Question 0 accepts do FIREBALL while(count&lt;=5); with or without
    /// quotes round FIREBALL. Question 1 accepts Health: 95, Health: 100, Full health, because
    /// spaces, commas and asterisks may separate the parts.
    /// </summary>
    private string GetRegexPatternForWhileLoopQuestion(int questionIndex)
    {
        switch (questionIndex)
        {

            case 0: 
                return @"do\s*""?FIREBALL""?\s*while\s*\(\s*count\s*<=\s*5\s*\)\s*;";
            case 1:
                return @"Health:\s*95\s*[\s*,]*Health:\s*100\s*[\s*,]*Full\s*health";
            case 2:
                // (?s) only changes what a dot matches, and these patterns contain no dot, so it
                // has no effect on the result.
                return @"(?s)\s*while\s*\(\s*countdown\s*>\s*0\s*\)\s*"; 
            case 3:
                // Here the closing semicolon is optional, and IgnoreCase lets burn and duration
                // match the capitalised names in the prompt.
                return @"(?s)\s*while\s*\(\s*Burn\s*<=\s*Duration\s*\)\s*;?\s*"; 
            case 4:
                return @"(?s)\s*HIT\s*!\s*"; 
            default: 
                return string.Empty; 
        }
    }
}
