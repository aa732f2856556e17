/*
 * Runs a three-question Java dry-run typing quiz. Keystrokes collected in Update build an answer
 * buffer, and Enter checks it against the current question's regular expression. The check passes
 * only when the regex match spans the entire input. Otherwise, characters outside the matched
 * part, or different from it, are marked red. Unlike the other typers, this class has no skips, no
 * scene loading and no step to a next question.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class TyperDryrun : MonoBehaviour
{
   /// <summary>
   /// UI targets for the typed buffer, messages, the question prompt and the submit result.
   /// </summary>
   public Text playerInputOutput;
   public Text displayMistakesOutput;
   public Text syntaxToTypeOutput;
   public Text sample;

   /// <summary>
   /// Reset to false with each new prompt. Update reads the keyboard only while it is false.
   /// </summary>
   private bool isDryrunComplete = false;

    string typedDryrunCode = string.Empty;

   /// <summary>
   /// Static question index that selects both the prompt and the pattern.
   /// </summary>
   static int currentDryrunQuestionIndex = 0;
  // declare isCorrect as a static field at the class level
   public static int isCorrect;


    void Start()
    {
        // Shows the prompt on every load, whatever encounter is active.
        SetCurrentDryrunCode();
    }

    void SetCurrentDryrunCode()
    {
        syntaxToTypeOutput.text = GetPromptForDryRunQuestion(currentDryrunQuestionIndex); 
        displayMistakesOutput.text = string.Empty;
        playerInputOutput.text = string.Empty;
        typedDryrunCode = string.Empty;
        isDryrunComplete = false;
    }

    /// <summary>
    /// Valid indexes are 0 to 2. Any other index returns an unknown-question text.
    /// </summary>
    public string GetPromptForDryRunQuestion(int index)
    {
        switch (index)
            {
                case 0: return "Complete the Java code that takes a String variable greeting and concatenates it with name, then prints \"Hello, [name]!\".\n" +
                                "public class Main {\n" +
                                    "    public static void main(String[] args) {\n" +
                                        "        String greeting = \"Hello\";\n" +
                                        "        String name = \"Alice\";\n" +
                                        "        // your code here\n" +
                                "    }\n" +
                                "}";

                
                case 1: return "Fill in the missing code to complete the for loop that calculates the sum of all integers from 1 to 10.\n" +
                            "public class Main {\n" +
                            "    public static void main(String[] args) {\n" +
                            "        int sum = 0;\n" +
                            "        for (int i = 1; i <= 10; i++) {\n" +
                            "          ___________\n" +
                            "        }\n" +
                            "        System.out.println(\"Sum: \" + sum);\n" +
                            "}";
                            
                case 2: return "Analyze the following Java code and guess the output:\n" +
                                "public class Main {\n" +
                                    "    public static void main(String[] args) {\n" +
                                        "        double price = 50.0;\n" +
                                        "        double discount = 0.1;\n" +
                                        "        double finalPrice = price - (price * discount);\n" +
                                        "        System.out.println(\"Final price: \" + finalPrice);\n" +
                                    "    }\n" +
                                "}";

                    
                default: return "Unknown question.";
        }
    }

    void SubmitAnswer()
    {
        // The returned text, plain or red-marked, replaces whatever the validator put in sample.
        string highlightedInput = ValidateAndHighlightDryrunInput(typedDryrunCode, currentDryrunQuestionIndex);
        sample.text = highlightedInput;
    }

    private string ValidateAndHighlightDryrunInput(string typedInput, int questionIndex)
    {
        string pattern = GetRegexPatternForDryrunQuestion(questionIndex);
        string highlightedInput = string.Empty;

        // Requiring match.Length to equal the input length means the match starts at 0 and covers
        // every character, so extra text fails. For question 1, "sum += i;" passes, but "sum += i;
        // " with a trailing space gives a 9-character match against 10 characters.
        Match match = new Regex(pattern, RegexOptions.IgnoreCase).Match(typedInput);
        if (match.Success && match.Length == typedInput.Length)
        {
            highlightedInput = typedInput;
            sample.text = "Successful!"; 
        }
        else
        {
            // In that trailing-space example, characters 0 to 8 lie inside the match and stay
            // plain, and only the final space turns red.
            for (int i = 0; i < typedInput.Length; i++)
            {
                // Compares each character with the part the regex matched, from where the match
                // begins; on a failed match match.Length is 0, so all characters turn red.
                if (i >= match.Index && i - match.Index < match.Length && typedInput[i] == match.Value[i - match.Index])
                {
                    highlightedInput += typedInput[i];
                }
                else
                {
                    highlightedInput += $"<color=#FF0000>{typedInput[i]}</color>";
                }
            }
            sample.text = "Keep trying!"; 
        }

        return highlightedInput;
    }

    private string GetRegexPatternForDryrunQuestion(int questionIndex)
    {
        switch (questionIndex)
        {
            // Expects greeting, a quoted comma, name and a quoted "!" joined with +, ending in
            // ");". Spaces between tokens and inside the comma string are free.
            case 0: return @"System\.out\.println\s*\(\s*greeting\s*\+\s*""\s*,\s*""\s*\+\s*name\s*\+\s*""!""\s*\);";
            
            case 1: return @"sum\s*\+\=\s*i;";
            
            // 50.0 - 50.0 * 0.1 = 45.0, which Java prints with one decimal place. The case of
            // "Final price" does not matter.
            case 2: return @"Final\s+price\s*:\s*45\.0";
            
            default: return string.Empty;
        }
    }


    void CheckInput()
    {
        // Every character typed this frame is appended, except backspace and line feed; Update
        // handles Backspace separately.
        string typedLetter = Input.inputString;
        for (int i = 0; i < typedLetter.Length; i++)
        {
            char inputChar = typedLetter[i];
            if (inputChar != '\b' && inputChar != '\n') // Exclude backspace and Enter characters
            {
                EnterLetter(inputChar.ToString());
            }
        }

        // Enter alone submits, while Shift+Enter adds a line break to the buffer.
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


    void EnterLetter(string typedLetter)
    {
        typedDryrunCode += typedLetter; 
        playerInputOutput.text = typedDryrunCode;
    }

    void RemoveLetter()
    {

        // Ignores Backspace when nothing has been typed.
        if (typedDryrunCode.Length > 0)
        {
            typedDryrunCode = typedDryrunCode.Substring(0, typedDryrunCode.Length - 1);
            playerInputOutput.text = typedDryrunCode;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Typing and Backspace are processed only while the flag is false.
        if(!isDryrunComplete)
        {
             CheckInput();
             if (Input.GetKeyDown(KeyCode.Backspace))
             {
                 RemoveLetter();
             }
        }
    }
}
