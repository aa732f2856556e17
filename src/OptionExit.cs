/*
 * Toggles the options panel on each call, with the static isOpen flag, shared by every instance,
 * recording whether it is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionExit : MonoBehaviour
{
    public GameObject optionPanel;

    public static bool isOpen;

    public void Option()
    {
        if (isOpen == true)
        {
            optionPanel.SetActive(false);
            isOpen = false;
        }
        else
        {
            optionPanel.SetActive(true);
            isOpen = true;
        }
    }
}
