/*
 * Shows a conversation one line at a time with a typewriter effect, then sends the player to the
 * scene tied to whoever started it. StartDialogue fills a queue from a Dialogue and shows the
 * first line. Each later call to DisplayNextDialogueLine takes the next line or, once the queue is
 * empty, ends the dialogue. EndDialogue reads the static DialogueTrigger.npcHIT set by the
 * trigger: teaching NPCs record a parchment number in DialogueTrigger.npcParchmentCounter and open
 * a parchment scene, while enemy NPCs open their battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Static access point that DialogueTrigger calls; only the first DialogueManager to run Start
    /// claims it.
    /// </summary>
    public static DialogueManager Instance;
    public TextMeshProUGUI characterName; 
    public TextMeshProUGUI dialogueArea;

    public bool isDialogueActive;

    public GameObject dialogueBox;

    /// <summary>
    /// Pending lines of the current conversation, with the front of the queue shown next.
    /// </summary>
    private Queue<DialogueLine> lines = new Queue<DialogueLine>();
    /// <summary>
    /// Seconds waited after each character, so a 10-character line takes about 2 seconds at the
    /// default 0.2.
    /// </summary>
    public float typingSpeed = 0.2f;
    private EnemyInfo enemyInfo;
    public GameObject enemy1, enemy2, enemy3;

    public static int npcParchmentCounter;
    // Start is called before the first frame update
    void Start()
    {
        dialogueBox.SetActive(false);

        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void StartDialogue(Dialogue dialogue)
    {
        isDialogueActive = true;
        
        dialogueBox.SetActive(true);
        
        // Clearing drops any lines left from a conversation that was cut short, so the new
        // dialogue starts from its own first line.
        lines.Clear();

        foreach(DialogueLine dialogueLine in dialogue.dialogueLines)
        {
            lines.Enqueue(dialogueLine);
        }

        DisplayNextDialogueLine();

    } 

    public void DisplayNextDialogueLine()
    {
        Debug.Log(lines.Count);
        // Because this check comes before Dequeue, the call after the last line closes the box
        // instead of reading from an empty queue.
        if (lines.Count == 0) // if dialogue lines end, end dialogue
        {
            EndDialogue();
            return;
        }
        DialogueLine currentLine = lines.Dequeue();
        
        characterName.text = currentLine.character.name;
        // Stops the typing of the previous line so that two coroutines never write to dialogueArea
        // at once; moving on mid-line skips the rest of that line.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(currentLine));
    }
    IEnumerator TypeSentence(DialogueLine dialogueLine)
    {
        // Rebuilds the text from empty, appending one character per wait, so the visible text
        // grows until the whole line is shown.
        dialogueArea.text = "";
        foreach (char letter in dialogueLine.line.ToCharArray())
        {
            dialogueArea.text += letter; // += the chars in the queue deployed by dialoguetrigg to display the letters
            yield return new WaitForSeconds(typingSpeed);
        }
    }
    void EndDialogue()
    {
        isDialogueActive = false;
        dialogueBox.SetActive(false);
        Debug.Log(DialogueTrigger.npcHIT);
        // Parchment NPCs set the counter that DialogueTrigger checks to skip their dialogue on a
        // later contact, e.g. finishing NPC template 2.2.2 stores 6. The NPC names that
        // BattleSystem also switches on load a battle scene, and any other name only closes the
        // box.
        switch(DialogueTrigger.npcHIT){
            case "NPC template 1.2.1":
                DialogueTrigger.npcParchmentCounter=1;
                SceneManager.LoadScene("World 1.2 Parchment Data Type Info");
                //go to data type parch
                    break;

            case "NPC template 1.2.2":
                DialogueTrigger.npcParchmentCounter=2;
                SceneManager.LoadScene("World 1.1 Parchment String");
                    break;
            
           case "NPC template 1.2.3":
                    DialogueTrigger.npcParchmentCounter=3;
                SceneManager.LoadScene("World 1.1 Parchment Int");
                    break;
            
            case "NPC template 1.2.4":
                    DialogueTrigger.npcParchmentCounter=4;
                SceneManager.LoadScene("World 1.1 Parchment double");
                    break;
            case "NPC template 2.2.1":
                    DialogueTrigger.npcParchmentCounter=5;
                SceneManager.LoadScene("World 2.1 Parchment Conditional and If");
                    break;

            case "NPC template 2.2.2":
                    DialogueTrigger.npcParchmentCounter=6;
                SceneManager.LoadScene("World 2.1 Parchment if else");
                    break;
            
           case "NPC template 2.2.3":
                    DialogueTrigger.npcParchmentCounter=7;
                SceneManager.LoadScene("World 2.1 Parchment else if");
                    break;
            
            case "NPC template 3.2.1":
                    DialogueTrigger.npcParchmentCounter=8;
                SceneManager.LoadScene("World 3.1 Parchment Loop and For Loop");
                    break;

            case "NPC template 3.2.2":
                    DialogueTrigger.npcParchmentCounter=9;
                SceneManager.LoadScene("World 3.1 Parchment While Loop");
                    break;
            
           case "NPC template 3.2.3":
                    DialogueTrigger.npcParchmentCounter=10;
                SceneManager.LoadScene("World 3.1 Parchment Do While Loop");
                    break;
            
            case "NPC template 1.1.1":
                    DialogueTrigger.npcParchmentCounter=11;
                SceneManager.LoadScene("Mathematical Operators");
                    break;
            case "NPC":
                    SceneManager.LoadScene("BattleScene");
                    break;
            case "NPC (1)":
                    SceneManager.LoadScene("BattleScene2");
                    break;
            
            case "NPC (2)":
                    SceneManager.LoadScene("BattleScene3");
                    break;

            case "OgreBoss":
                    SceneManager.LoadScene("BattleSceneBoss1");
                    break;

            case "Miner1":
                    SceneManager.LoadScene("BattleScene4");
                    break;
            
            case "Miner2":
                    SceneManager.LoadScene("BattleScene5");
                    break;
            
            case "Miner3":
                    SceneManager.LoadScene("BattleScene6");
                    break;
            
            case "GoblinKingBoss":
                    SceneManager.LoadScene("BattleSceneBoss2");
                    break;

            case "Cult1":
                    SceneManager.LoadScene("BattleScene7");
                    break;
            
            case "Cult2":
                    SceneManager.LoadScene("BattleScene8");
                    break;
            
            case "Cult3":
                    SceneManager.LoadScene("BattleScene9");
                    break;
            
            case "NecroBoss":
                    SceneManager.LoadScene("BattleSceneBoss3");
                    break;
        }
    }

    void Update()
    {
        
    }
}
