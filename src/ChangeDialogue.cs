/*
 * Shows the closing story as paired speaker and line arrays in two TextMeshPro fields, advancing
 * one entry per next click and loading the scene named MainMenueScene once the index passes the
 * last entry; there is no way back.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ChangeDialogue : MonoBehaviour
{
    public TextMeshProUGUI dialogueHeadText;
    public TextMeshProUGUI dialogueText;
    private int i = 0;


    void Start()
    {
        dialogueHeadText.text = dialogueHead[i];
        dialogueText.text = dialogue[i];
        
    }


    void Update()
    {
        
    }
    public void ChangeDialogueOnClick()
    {
        //Counting for the dialogue
        i += 1;
        // Only dialogueHead's length bounds the index, so both arrays must stay the same length;
        // with 11 entries each, the click from index 10 makes i 11 and loads the menu.
        if (dialogueHead.Length > i)
        {
            dialogueHeadText.text = dialogueHead[i];
            dialogueText.text = dialogue[i];
        }
        else
        {
            SceneManager.LoadScene("MainMenueScene");
        }
    }

    private string[] dialogueHead = new string[] { "Narrator", "Narrator", "Wizard1", "Wizard2", "Wizard3", "Narrator", "Miner1", "Miner2", "Miner3", "Narrator", "Narrator" };
    private string[] dialogue = new string[] { "And so, Mumei, the young wizard goes back to the village after vanquishing the overwhelming amount of enemies.", "Along the way, Mumei was greeted by all the people he had helped.", 
        "You have brought honor to your late mentor, the great Wizard, Mumei.", "You've done us proud, young Wizard!", "The great wizard was wise to trust in you, Mumei.", "Mumei feels great satisfaction getting praise from his fellow wizards", 
        "Hero, you're back!", "Thank you for helping us, hero", "Peace has come back to the land once again!", "Mumei reflects that his quest for treasure have benefitted the simple people as well as him", 
        "And so ends the story of Mumei, the young Wizard, who learned that the real treasure is not in material things but the knowledge we gain along the way."};
}
