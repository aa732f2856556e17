using UnityEngine;
using TMPro;

public class LessonBox : MonoBehaviour
{
    public static GameObject lessonBox;
    /// <summary>
    /// This initializer reads npcHIT when the component is created, not when Start runs.
    /// </summary>
    string npcH = DialogueTrigger.npcHIT;

    public TextMeshProUGUI subjectText;
    public TextMeshProUGUI lessonArea;

    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject enemy3;

    Lesson lesson;

    // Start is called before the first frame update
    // sets the lessons from DialogueTrigger to be shown here in the lesson box
    void Start()
    {
        lessonBox = GameObject.Find("/Canvas/LessonBox");

        //grab the lesson from DialogueTrigger depending on the enemy
        switch (npcH)
        {
            case "NPC":
                lesson = enemy1.GetComponent<Lesson>();
                break;
            case "NPC (1)":
                lesson = enemy2.GetComponent<Lesson>();
                break;
            case "NPC (2)":
                lesson = enemy3.GetComponent<Lesson>();
                break;
        }

        if (BattleSystem.win) // show lesson when battle won. after this if statement, lesson is set so it is no longer shown
        {
            // Clearing the win flag first means a later load of this scene keeps the box hidden.
            BattleSystem.resetWin();
            // The box is hidden by zero scale instead of deactivation, so it stays active and
            // GameObject.Find can still locate it.
            lessonBox.transform.localScale = new Vector3(1, 1, 1);
            lesson.AddToLessonQueue();
            LessonNext();
            
        }
        else
        {
            //ensure lessonBox is unseen 
            lessonBox.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Shows the next queued line on each call. Once the queue is empty, it hides the box.
    /// </summary>
    public void LessonNext()
    {
        if (Lesson.lines.Count == 0) // no more lesson lines
        {
            //end lesson
            lessonBox.transform.localScale = new Vector3(0, 0, 0);
            return;
        }

        LessonLine currentLine = Lesson.lines.Dequeue();

        subjectText.text = currentLine.subject.topic;

        TypeLesson(currentLine);
        
    }

    void TypeLesson(LessonLine lessonLine)
    {
        lessonArea.text = "";

        // The whole line is built within one call, with no delay between characters.
        foreach(char c in lessonLine.line.ToCharArray())
        {
            lessonArea.text += c;
        }
        
    }

    
    // Update is called once per frame
    void Update()
    {
        
    }
}
