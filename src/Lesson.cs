/*
 * Serializable lesson data, one topic per line of text, plus a component that loads its lines into
 * a single static queue shared by every Lesson instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LessonSubject
{
    public string topic;
}

[System.Serializable]
public class LessonLine
{
    public LessonSubject subject;
    [TextArea(3, 10)]
    public string line;
}

[System.Serializable]
public class LessonList
{
    public List<LessonLine> lessonLines = new List<LessonLine>();
}

//This class is for passing a specific lesson into the LessonBox after the enemy battle is won.

public class Lesson : MonoBehaviour
{
    public static Queue<LessonLine> lines = new Queue<LessonLine>();
    public LessonList lessonList;

    void Start()
    {
    }
    public void AddToLessonQueue()
    {
        // The win flag and any leftover lines are cleared before this lesson's lines are enqueued
        // in list order, so only the latest lesson is queued.
        BattleSystem.resetWin();
        lines.Clear();

        foreach (LessonLine lessonLine in lessonList.lessonLines)
        {
            lines.Enqueue(lessonLine);
        }
    }

    void Update()
    {
        
    }
}
