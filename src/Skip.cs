/*
 * Routes one skip button to the typing-challenge component that matches the NPC the player last
 * hit. Start caches one component reference per challenge: four come from their own assigned
 * GameObjects, and the rest are looked up on typerGameObject. SkipUniversalOnClick then reads the
 * static DialogueTrigger.npcHIT string and forwards the click to that component's
 * OnSkipButtonClick. Start has to run before any click, because the switch only uses the cached
 * references.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Skip : MonoBehaviour
{
    private Typer typerString;
    public GameObject typerGameObject;

    private TyperElseIf typerElseIf;
    public GameObject typerElseIfGameObject;

    private TyperLoop typerLoop;
    public GameObject TyperLoopGameObject;

    private TyperIf typerIf;
    public GameObject typerIfGameObject;

    /// <summary>
    /// The references from here down have no inspector field of their own; Start looks each of them
    /// up on typerGameObject.
    /// </summary>
    private TyperWhileLoop typerWhileLoop;

    private TyperBoss typerBoss;

    private TyperIntegers typerIntegers;

    private TyperDouble typerDouble;

    private TyperDoWhileLoop typerDoWhileLoop;

    private TyperCondiBoss typerCondiBoss;

    private LoopingBossTyper loopingBossTyper;

    private TyperIfElseIf typerIfElseIf;

    void Start()
    {
        typerString = typerGameObject.GetComponent<Typer>();
        typerElseIf = typerElseIfGameObject.GetComponent<TyperElseIf>();
        typerLoop = TyperLoopGameObject.GetComponent<TyperLoop>();
        typerIf = typerIfGameObject.GetComponent<TyperIf>();
        typerWhileLoop = typerGameObject.GetComponent<TyperWhileLoop>();
        typerBoss = typerGameObject.GetComponent<TyperBoss>();
        typerIntegers = typerGameObject.GetComponent<TyperIntegers>();
        typerDouble = typerGameObject.GetComponent<TyperDouble>();
        typerDoWhileLoop = typerGameObject.GetComponent<TyperDoWhileLoop>();
        typerCondiBoss = typerGameObject.GetComponent<TyperCondiBoss>();
        loopingBossTyper = typerGameObject.GetComponent<LoopingBossTyper>();
        typerIfElseIf = typerGameObject.GetComponent<TyperIfElseIf>();
        
    }

    /// <summary>
    /// A click only forwards to one component; every change to skip counts or questions happens
    /// inside that component's OnSkipButtonClick.
    /// </summary>
    public void SkipUniversalOnClick()
    {
        
        // A C# string switch compares exactly and is case-sensitive, so "npc" would not select the
        // "NPC" case and would fall to the default branch.
        switch (DialogueTrigger.npcHIT)
        {
            case "NPC":
                typerString.OnSkipButtonClick();
                break;
            case "NPC (1)":
                typerIntegers.OnSkipButtonClick();
                break;
            case "NPC (2)":
                typerDouble.OnSkipButtonClick();
                break;
            case "OgreBoss":
                typerBoss.OnSkipButtonClick();
                break;
            case "Miner1":
                typerIf.OnSkipButtonClick();
                break;
            case "Miner2":
                typerElseIf.OnSkipButtonClick();
                break;
            case "Miner3":
                typerIfElseIf.OnSkipButtonClick();
                break;
            case "GoblinKingBoss":
                typerCondiBoss.OnSkipButtonClick();
                break;
            case "Cult1":
                typerLoop.OnSkipButtonClick();
                break;
            case "Cult2":
                typerWhileLoop.OnSkipButtonClick();
                break;
            case "Cult3":
                typerDoWhileLoop.OnSkipButtonClick();
                break;
            case "NecroBoss":
                loopingBossTyper.OnSkipButtonClick();
                break;
            // An unmatched or null npcHIT changes no state here; it only logs a warning.
            default:
                Debug.LogWarning("Unhandled NPC: " + DialogueTrigger.npcHIT);
                break;
        }
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
