/*
 * Defines the serializable data a conversation is built from, and starts conversations when the
 * player walks into an NPC. A Dialogue is an ordered list of lines, each with a speaker, edited in
 * the Inspector. On contact the trigger stores this object's name and its enemy's name in static
 * fields that the dialogue and battle code read later. It then hands its Dialogue to
 * DialogueManager.Instance, unless the NPC's parchment was the last one reached.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogueCharacter
{
    public string name;
}

[System.Serializable]
public class DialogueLine
{
    public DialogueCharacter character;

    /// <summary>
    /// The Inspector shows this as a text area of 3 to 10 lines.
    /// </summary>
    [TextArea(3, 10)]
    public string line;
}

[System.Serializable]
public class Dialogue
{
    /// <summary>
    /// Initialized empty, so an NPC with no lines makes StartDialogue end the dialogue at once.
    /// </summary>
    public List<DialogueLine> dialogueLines = new List<DialogueLine>();
}
public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    public GameObject enemy1;
    private EnemyInfo enemyInfo;
    /// <summary>
    /// Name from enemy1's EnemyInfo, read by BattleSystem.PlayerAttack to pick the damage routine.
    /// </summary>
    public static string enemyName;

    /// <summary>
    /// Name of the GameObject the player last touched; DialogueManager and BattleSystem both switch
    /// on it.
    /// </summary>
    public static string npcHIT;
    /// <summary>
    /// Holds one number at a time, written by DialogueManager.EndDialogue for parchment NPCs.
    /// </summary>
    public static int npcParchmentCounter;
    public void TriggerDialogue()
    {
        // Requires a DialogueManager to have run Start first, since Instance is assigned there.
        DialogueManager.Instance.StartDialogue(dialogue);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    { 
        if(collision.tag=="Player")
        {
            
            // Every player contact raises the shared contact count, including contacts with NPCs
            // whose dialogue is skipped below.
            CollisionScript.start+=1;
            // enemy1 must be assigned and carry an EnemyInfo, even on teaching NPCs, because this
            // lookup runs for every contact.
            enemyInfo = enemy1.GetComponent<EnemyInfo>(); //nid to getcompo enemy info
            enemyName = enemyInfo.inputEnemyName;
            npcHIT = name;
            switch(npcHIT){
                // Each parchment NPC stays silent only while the counter equals its own number.
                // Since the counter holds one value, after NPC template 1.2.2 sets it to 2, NPC
                // template 1.2.1 talks again.
                case "NPC template 1.2.1": //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==1)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }

                case "NPC template 1.2.2":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==2)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 1.2.3":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==3)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 1.2.4":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==4)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 2.2.1":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==5)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 2.2.2":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==6)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 2.2.3":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==7)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 3.2.1":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==8)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 3.2.2":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==9)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 3.2.3":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==10)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                
                case "NPC template 1.1.1":  //has cleared since parchment -> no dialogue triggerring!
                    if(npcParchmentCounter==11)
                    {
                        break;
                    }else{
                        TriggerDialogue();
                        break;
                    }
                // Enemy NPCs and any other name always start their dialogue.
                default:
                    TriggerDialogue();
                    break;
            }
        }
    }
}
