/*
 * Opens and closes a help panel and swaps an info text field with a group of buttons. Showing the
 * message hides the buttons through the canvas group's alpha, interactable and raycast flags, and
 * hiding the message restores all three.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HelpMenu : MonoBehaviour
{
    public GameObject HelpPanel;
    public TMP_InputField infoText; 
    public Text messageText;
    public CanvasGroup buttonsCanvasGroup; 

    public void OpenHelpPanel()
    {
        if (HelpPanel != null)
        {
            HelpPanel.SetActive(true);
        }
    }

    public void CloseHelpPanel()
    {
        if (HelpPanel != null)
        {
            HelpPanel.SetActive(false);
        }
    }

    public void ShowMessage()
    {
        if (infoText != null)
        {
            infoText.gameObject.SetActive(true);
            // Only infoText is null-checked, so buttonsCanvasGroup must be assigned whenever
            // infoText is.
            buttonsCanvasGroup.alpha = 0;
            buttonsCanvasGroup.interactable = false;
            buttonsCanvasGroup.blocksRaycasts = false;
        }
    }

    public void HideMessage()
    {
        if (infoText != null)
        {
            infoText.gameObject.SetActive(false);
            buttonsCanvasGroup.alpha = 1;
            buttonsCanvasGroup.interactable = true;
            buttonsCanvasGroup.blocksRaycasts = true;
        }
    }
}
