/*
 * Shows one GameObject from eObjects at a time and steps through them with next and previous
 * buttons; isCompleted records that next was pressed on the last element and blocks further next
 * clicks until previous moves back.
 */
using UnityEngine;

public class ChangeBG : MonoBehaviour
{
    public GameObject[] eObjects;
    private int eIndex = 0;
    private bool isCompleted = false;

    void Start()
    {
        SetActiveElement(eObjects, eIndex);
    }

    public void OnNextButtonClick()
    {
        if (!isCompleted)
        {
            bgChangerOnClickNext();
        }
    }

    public void OnPreviousButtonClick()
    {
        if (eIndex > 0)
        {
            bgChangerOnClickPrevious();
            isCompleted = false;
        }
    }

    private void bgChangerOnClickNext()
    {
        // With three objects at index 2, next leaves the index at 2 and sets isCompleted instead.
        if (eIndex < eObjects.Length - 1)
        {
            eIndex++;
            SetActiveElement(eObjects, eIndex);
        }
        else
        {
            // Animation sequence is completed
            isCompleted = true;
        }
    }

    private void bgChangerOnClickPrevious()
    {
        if (eIndex > 0)
        {
            eIndex--;
            SetActiveElement(eObjects, eIndex);
        }
    }

    private void SetActiveElement(GameObject[] objects, int activeIndex)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == activeIndex);
        }
    }
}
