/*
 * Pages through an intro story held as two parallel string arrays, speaker headings and lines, in
 * two TextMeshPro fields. Start shows entry 0, the next button advances the shared index i and,
 * once it runs past the end, loads the scene at build index 5, while the previous button steps
 * back without going below 0.
 */
using UnityEngine;
using TMPro;

using UnityEngine.SceneManagement;

public class ChangeDL : MonoBehaviour
{
    public TextMeshProUGUI dialogueHeadText;
    public TextMeshProUGUI dialogueText;
    /// <summary>
    /// Index shared by both arrays and the only position state, so next and previous must keep it
    /// in step with the text on screen.
    /// </summary>
    private int i = 0;


    void Start()
    {
        // Field initializers have already built both arrays when Start runs, so index 0 can be
        // read here.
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
        // Only dialogueHead's length bounds i, so dialogue needs at least as many entries for the
        // paired read below; on the last entry, index n-1, a click makes i equal n, this test
        // fails and the else branch loads build index 5 without resetting i.
        if (dialogueHead.Length > i)
        {
            dialogueHeadText.text = dialogueHead[i];
            dialogueText.text = dialogue[i];
        }
        else
        {
            //"SceneManager.LoadScene" is something called "Scene management"
            //because unity is loaded in scene based code blocks, we can load scenes with this.
            // We can also set it to scenes based on indexing by using this in the parenthesis. "SceneManager.LoadScene(0);"
            // This would load the first scene in the build settings, scene 0
            SceneManager.LoadScene(5);
        }
    }
    /// <summary>
    /// Steps back one entry and redraws both fields; at the first entry the click does nothing, so
    /// i never goes negative.
    /// </summary>
    public void PreviousDialogueOnClick()
    {
        //Counting for the dialogue
        if (i > 0)
        {
            // The decrement comes before the reads so the redraw shows the new, earlier entry.
            i -= 1;
            dialogueHeadText.text = dialogueHead[i];
            dialogueText.text = dialogue[i];
        }      
    }

    /// <summary>
    /// Speaker headings indexed in step with dialogue; this array's length alone decides when the
    /// next button leaves the story.
    /// </summary>
    private string[] dialogueHead = new string[] {"Narrator", 
        "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", 
        "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", 
        "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", "Narrator", 
        "Narrator","Narrator", "Narrator", " " };

    /// <summary>
    /// Story lines shown one per click; entries holding a single space display as an empty page
    /// between lines.
    /// </summary>
    private string[] dialogue = new string[] {"Here is the story begins of the adventure of our Hero.", 
        "There was once a peaceful Kingdom which had fought a war against the forces of darkness, lead by a Demon Lord whose goal was the kingdom’s destruction.",
        "However, he and his army of darkness were repelled by a Great Wizard who had used a powerful spell to defeat the Demon Lord called “Java”.", 
        "A form of magic very few wizards were capable of casting in the realm.", 
        "Soon after the Great Wizard’s success", 
        "the Kingdom entered an era of prosperity and peace once more for decades to come.", 
        "Yet the hero of the war, the Great Wizard", 
        "was approaching his twilight years. In his old age,", 
        "he understood that he would no longer be able to protect the kingdom anymore.",
        "Sensing his demise, the Great Wizard had created a plan to pass his knowledge on to the future generations long after he had passed.",
        "To ensure that only the righteous would learn this knowledge",
        "The Great Wizard wanted an individual whose mind was", 
        "as pure as the skies", 
        " ", "a heart burning with fire",
        " ", "and with the soul of a hero willing to protect others",
        " ", "During the Great Wizard’s search to find a person to pass down his knowledge to",
        "he had stumbled into the market where he met a mysterious individual, begging for food from others. Wearing a ragged robe and appearing lost", 
        "The Great Wizard, feeling some notion of potential and pity on the mysterious person, went and asked him of his name",
        "“Mumei” was the response given by the individual. sensing something in the young individual – now known as Mumei, the great wizard took them in as the new apprentice of the Great Wizard.",
        "Days had long gone by since Mumei became an apprentice, where Mumei was taught basic casting spells of Java magic",
        "and while Mumei endured hardships in learning the Great Wizard still felt the potential in his new apprentice",
        "After a few more days", 
        "the Great Wizard had become ill and could no longer teach Mumei.", 
        "In his final moments, he had gifted Mumei a magical book and map", 
        "valuable items to assist the young apprentice on a journey to a magic island where Mumei could learn more about Java spell casting.", 
        "The Great Wizard himself believing that it was time for the young Mumei to seek out the island’s treasure. Without a master now, Mumei had set off for the island to become a master wizard by learning the secrets of Java spell casting.",
        "A feat which the young apprentice knew was dangerous ",
        "As told by the Great Wizard before his passing",
        "With those final words",
        "the young apprentice readied the magical book and map as Mumei’s boat neared the island foretold by the map and Great Wizard",
        "and now Mumei is prepared for an adventure to get the treasure", " "};
}
