/*
 * Help controls for the battle scene. Pressing F1 in any frame toggles the help panel, which
 * CloseHelpPanel can also shut directly. The message methods swap the info text field with the
 * button group by switching the group's visibility, interactivity and raycast blocking together.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HelpMenuBattleScene : MonoBehaviour
{
    public GameObject HelpPanel;
    public TMP_InputField infoText; 
    public Text messageText; 
    public CanvasGroup buttonsCanvasGroup; 

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1)) // F1 key opens info panel 
        {
            ToggleHelpPanel();
        }
    }

    public void ToggleHelpPanel()
    {
        if (HelpPanel != null)
        {
            // The toggle reads the panel's own active flag, so it flips whatever state the panel
            // is in, even if something else opened it.
            bool isActive = HelpPanel.activeSelf;
            HelpPanel.SetActive(!isActive);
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
