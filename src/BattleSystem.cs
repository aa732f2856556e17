using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// handles entire battle system, HUD shows health bars as seen in scene, enables button functionalities, etc. 

// this script handles what occurs during the INSTANCE of the battle
public class BattleSystem : MonoBehaviour, IDataPersistence
{
    /// <summary>
    /// The prefab is instantiated in SetupBattle, and playerUnit and playerAnimator are read from
    /// the spawned copy.
    /// </summary>
    public GameObject playerPrefab; // accesses the player unit's attributes via the script
    public GameObject enemyPrefab; // accesses the enemy unit's attributes via the script

    public Transform playerBattleStation; // player's position in the scene
    public Transform enemyBattleStation; // enemy's position in the scene

    public Unit playerUnit; // player's stats
    public Unit enemyUnit; // enemy's stats

    public Text dialogueText; // dialogue pop-ups in battle scene; what the player sees when actions are taken and what not.
    
    public BattleHUD playerHUD; // displays player's HUD as seen in battle
    public BattleHUD enemyHUD; // displays enemy's HUD as seen in battle

    public BattleState state; // battle state (start, lost, win, player's/enemy's move)

    private GameObject battleMenu; // menu with button options that the player sees in battle. Within each and every battle.

    public Button attackButton;
    public Button healButton;
    public Button chargeButton;
    
    /// <summary>
    /// This is static, so it survives scene loads between the Typer scene and the battle scene.
    /// EndBattle resets it to 0.
    /// </summary>
    public static int counter = 0; //num of times player presses charge button thru the entire battle

    public Animator playerAnimator;

    /// <summary>
    /// This is read once in Start and cleared straight after, so it affects only one battle.
    /// </summary>
    public static bool playerSkippedTurn = false; //to check if the player successfully escaped in prev battle

    /// <summary>
    /// This is copied from the typer class that matches npcHIT. 1 means the quiz was answered
    /// correctly, any other non-zero value means wrong, and 0 leaves the turn to the player.
    /// </summary>
    int result;
    /// <summary>
    /// This is static so the overworld can read the outcome after the scene changes. resetWin
    /// clears it.
    /// </summary>
    public static bool win=false;
    public static bool inBattleSystem = false;

    public static void resetWin()
    {
        win = false;
    }

    [SerializeField]
    private FlashAnimation flashEffectPlayer;
    [SerializeField]
    private FlashAnimation flashEffectEnemy;

    /// <summary>
    /// GameObject.Find returns only active objects, so "ActionMenu" must be active when the scene
    /// loads. Start hides it afterwards.
    /// </summary>
    void Awake()
    {
        battleMenu = GameObject.Find("ActionMenu");
    }

    [SerializeField] private string id;
    bool _defeated=false;
    /// <summary>
    /// Nothing is restored on load. Only SaveData writes this battle's entry.
    /// </summary>
    public void LoadData(GameData data){

    }
    /// <summary>
    /// The key is removed before Add, because Dictionary.Add throws on a duplicate key. The entry
    /// for id always ends up holding the latest _defeated value.
    /// </summary>
    public void SaveData(GameData data){
        if(data.BoarsDefeated.ContainsKey(id)){
            data.BoarsDefeated.Remove(id);
        }
        data.BoarsDefeated.Add(id, _defeated);
        
    }

    /// <summary>
    /// Order matters here. result is read before any coroutine starts, and the menu is hidden
    /// before SetupBattle can show it again.
    /// </summary>
    void Start()
    {   
        inBattleSystem = true;
        // If npcHIT matches no case, result stays 0, and CheckResult then triggers neither an
        // attack nor an enemy turn.
        switch(DialogueTrigger.npcHIT){
            case "NPC": //data type
                result = Typer.isCorrect;
                break;
            case "NPC (1)": //int
                result = TyperIntegers.isCorrect;
                break;
            case "NPC (2)": //float/double 
                result = TyperDouble.isCorrect;
                break;
            case "OgreBoss":
                result = TyperBoss.isCorrect;
                break;
            case "Miner1": //if
                result = TyperIf.isCorrect;
                break;
            case "Miner2": //else if
                Debug.Log(TyperElseIf.isCorrect);
                result = TyperElseIf.isCorrect;
                break;
            case "Miner3": //if else
                result = TyperIfElseIf.isCorrect;
                break;
            case "GoblinKingBoss":
                result = TyperCondiBoss.isCorrect;
                break;
            case "Cult1": //loop
                result = TyperLoop.isCorrect;
                break;
            case "Cult2": //while
                result = TyperWhileLoop.isCorrect;
                break;
            case "Cult3": //do while
                result = TyperDoWhileLoop.isCorrect;
                break;
            case "NecroBoss":
                result = LoopingBossTyper.isCorrect;
                break;
        }
        battleMenu.SetActive(false);
        state = BattleState.START;
        // StartCoroutine runs SetupBattle up to its first yield immediately. The units and HUD
        // therefore exist before EnemyTurn or CheckResult use them.
        StartCoroutine(SetupBattle());
        if(playerSkippedTurn){
            state = BattleState.ENEMYTURN;
            StartCoroutine(EnemyTurn());
            playerSkippedTurn = false;
        }else{
             StartCoroutine(CheckResult()); 
        }
        
    }

    /// <summary>
    /// This spawns both units, fills the HUDs, then sets PLAYERTURN after 2 seconds, unless the
    /// enemy's turn is running then.
    /// </summary>
    IEnumerator SetupBattle() // brings forth the player and enemy in their respective unit positions; assigns dialogue and HUD, updates HUD, and displays starting turn.
    {
        GameObject playerGO = Instantiate(playerPrefab, playerBattleStation); // should be able to get player game object here and here so.
        playerUnit = playerGO.GetComponent<Unit>();
        playerAnimator = playerGO.GetComponent<Animator>();

        GameObject enemyGO = Instantiate(enemyPrefab, enemyBattleStation);
        enemyUnit = enemyGO.GetComponent<Unit>();

        dialogueText.text = "An enemy " + enemyUnit.unitName + " approaches...";

        playerHUD.SetHUD(playerUnit); // displays the player's health bars and updates the statistics / changes display as seen in battle scene
        enemyHUD.SetEnemyHUD(enemyUnit); // displays the enemy's health bars
        yield return new WaitForSeconds(2f);   
        if (state == BattleState.ENEMYTURN)
            yield break;

        state = BattleState.PLAYERTURN;
        PlayerTurn(); // shows player's option in the players turn after the startup
    }

    /// <summary>
    /// This waits the same 2 seconds as SetupBattle so the player turn can be set first. Under
    /// result 1 the player attacks, unless the player has no MP.
    /// </summary>
    IEnumerator CheckResult(){
        yield return new WaitForSeconds(2f);
        if(result ==1 ){ //correct
            flashEffectEnemy.Flash();
            
            // If the state is not yet PLAYERTURN, this only waits another 2 seconds before
            // attacking.
            if(state != BattleState.PLAYERTURN){
                yield return new WaitForSeconds(2f);
            }
            else if(playerUnit.currentMP <= 0){ //if the player has no more mp!
                    dialogueText.text = "Not enough MP! Use an MP potion to replenish your MP.";
                    StartCoroutine(WaitAndReturnToPlayerTurn());
                    yield return new WaitForSeconds(2f);
                    yield break;
            }
            DisableButtons();
            StartCoroutine(PlayerAttack());
        }else if(result != 0){ //wrong
            StartCoroutine(EnemyTurn());
        }
    }

    

    /// <summary>
    /// The wait length is the length of the clip currently playing on layer 0 after the trigger.
    /// </summary>
    IEnumerator PlayerAttack() // allows player to attack by dealing damage and updating the HUD return to the enemy's turn / moveset is completed in this instance.
    {
        Debug.Log("Triggering HeroAtk animation");
        playerAnimator.SetTrigger("HeroAtk");
        playerAnimator.Play("HeroAtk");
        yield return new WaitForSeconds(playerAnimator.GetCurrentAnimatorStateInfo(0).length);
        
        bool isDead=false;
        // enemyName comes from DialogueTrigger. Any other name leaves isDead false and HP
        // untouched, so the enemy simply takes its turn.
        switch(DialogueTrigger.enemyName){
            case "Boar":
                isDead = enemyUnit.BoarTakeDamage(playerUnit.damage); // takes on damage via enemy unit script from the player's dmg as each are different
                // HP is read from the static field in Unit, not from the instance.
                enemyHUD.SetHP(Unit.boarCurrentHP,enemyUnit.maxHP); // updated this time after hp status update
                break;
            
            case "Goblin":
                isDead = enemyUnit.GoblinTakeDamage(playerUnit.damage); // takes on damage via enemy unit script from the player's dmg as each are different
                enemyHUD.SetHP(Unit.goblinCurrentHP,enemyUnit.maxHP); // updated this time after hp status update
                break;
        }

        dialogueText.text = "The attack is successful!"; // shows up before it is deemed a win
        yield return new WaitForSeconds(1.5f);

        if (isDead) // if moveset is enough to kill the enemy
        {
            state = BattleState.WON; // battle state is won
            EndBattle(); // gets transferred back into the world with updated gamestate
        }
        else // if enemy's hp is still not dead
        {
            state = BattleState.ENEMYTURN; // both hps now are shown to the player and battle state moves onto the enemy's turn
            StartCoroutine(EnemyTurn()); // the enemy does his move
        }
    }

    /// <summary>
    /// This hides the menu, deals enemy damage, then either ends the battle or hands the turn back.
    /// </summary>
    IEnumerator EnemyTurn() // enemy turn will attack the player deducing loss if the player hp reaches lower than 0; also handles dmg losses and updates the player's HUD and state.
    {
        
        battleMenu.SetActive(false);
        dialogueText.text = enemyUnit.unitName + " attacks!"; // shows up before it is deemed a win
        yield return new WaitForSeconds(1.5f);

        flashEffectPlayer.Flash();

        bool isDead = playerUnit.PlayerTakeDamage(enemyUnit.damage); // player takes on dmg attack
        // The HUD reads the static Unit.playerCurrentHP after the damage has been applied.
        playerHUD.SetHP(Unit.playerCurrentHP, playerUnit.maxHP); // and now the current hp is updated, if player hp goes down to 0 or below, battle ends in lose.
        yield return new WaitForSeconds(1.5f);

        if (isDead) // runs after player hp>0
        {
            state = BattleState.LOST;
            EndBattle();
        }
        else // if player hp still isnt dead
        {
            state = BattleState.PLAYERTURN;
            PlayerTurn(); // proceed to player's moveset / show player moveset
        }
    }

    /// <summary>
    /// Shared static state is reset before the scene changes, because static fields outlive the
    /// battle scene.
    /// </summary>
    void EndBattle() // ends the battle if the player loses or wins -> once exited battle scene it goes back to the overworld.
    {
        counter = 0; //if one battle is over, the max 3 charge counter resets
        inBattleSystem = false;
        enemyUnit.resetEnemyHealths(); // this will update the enemy's hp textbox
        playerUnit.resetPlayerValues(); // this will player's hp textbox
        if (state == BattleState.WON)
        {
            win = true;
            _defeated = true;
            dialogueText.text = "You won the battle!";
            Destroy(enemyUnit.gameObject); // kill the enemy object thereby kill the battle scene!!
        }
        else if (state == BattleState.LOST)
        {
            dialogueText.text = "You were defeated."; //if the player dies -> the game just resets it to the first function;
            
            // On a loss, only the quiz tied to npcHIT restarts from its first question.
            switch(DialogueTrigger.npcHIT){
                case "NPC":
                    Typer.resetCurrentQuestionIndex();
                    break;
                case "NPC (1)":
                    TyperIntegers.resetIntegerCurrentQuestionIndex();
                    break;
                case "NPC (2)":
                    TyperDouble.resetDoubleCurrentQuestionIndex();
                    break;
                case "OgreBoss":
                    TyperBoss.resetBossCurrentQuestionIndex();
                    break;
                case "Miner1":
                    TyperIf.resetIfCurrentQuestionIndex();
                    break;
                case "Miner2":
                    TyperElseIf.resetElseIfCurrentQuestionIndex();
                    break;
                case "Miner3":
                    TyperIfElseIf.resetIfElseIfCurrentQuestionIndex();
                    break;
                case "GoblinKingBoss":
                    TyperCondiBoss.resetCondiCurrentQuestionIndex();
                    break;
                case "Cult1":
                    TyperLoop.resetLoopCurrentQuestionIndex();
                    break;
                case "Cult2":
                    TyperWhileLoop.resetWhileLoopCurrentQuestionIndex();
                    break;
                case "Cult3":
                    TyperDoWhileLoop.resetDoWhileLoopCurrentQuestionIndex();
                    break;
                case "NecroBoss":
                    LoopingBossTyper.resetLoopQuestionCurrentQuestionIndex();
                    break;
            }
            
            Destroy(playerUnit.gameObject); // kill the player object thereby killing the battle scene!!
        }

        // Only Typer's result is cleared by this call.
        Typer.resetIsCorrect(); //just in case the typing scene has finished and is eager to go ahead to the battle scene.
        battleMenu.SetActive(false); // ontrigger palang so as to not disturb the overworld.
        // staticCurrentScene is the overworld scene name stored by CollisionScript.Start.
        SceneManager.LoadScene(CollisionScript.staticCurrentScene); // loads the scene
    }

    void PlayerTurn()
    {
        battleMenu.SetActive(true); // opens the battle button menu
        dialogueText.text = "Choose an action to perform"; // displays the dialogue textbox to player's gameobject
        EnableButtons();
    }

    /// <summary>
    /// Healing restores 50 HP and costs 25 MP. When HP is already full, no turn is spent and the
    /// menu returns after 5.5 seconds.
    /// </summary>
    IEnumerator PlayerHeal() // restores the player's hp by 50 maximum / displays the hp on hud
    {
        // The equality check means HP just below max still heals, for example 90 of 100.
        if(Unit.playerCurrentHP == playerUnit.maxHP)
        {
            dialogueText.text = "Your HP is already full! Choose a different action.";
            yield return new WaitForSeconds(1.5f);
            dialogueText.text = "Choose an action: Chant, Item, Charge";
            yield return new WaitForSeconds(4f);
            PlayerTurn();
        }
        else
        {
            playerUnit.Heal(50);
            playerHUD.SetHP(Unit.playerCurrentHP, playerUnit.maxHP);
            dialogueText.text = "You feel renewed strength!";
            playerUnit.UseMP(25);
            playerHUD.SetMP(Unit.playerCurrentMP, playerUnit.maxMP);
            yield return new WaitForSeconds(1.5f);
            state = BattleState.ENEMYTURN;
            StartCoroutine(EnemyTurn());
        }
    }

    /// <summary>
    /// This adds 50 MP. When MP is already full, no turn is spent and the menu returns after 5.5
    /// seconds.
    /// </summary>
    IEnumerator PlayerCharge() // charges the player's mp by 50 & displays it on hud
    {
        if(Unit.playerCurrentMP == playerUnit.maxMP)
        {
            dialogueText.text = "Your MP is already full! Choose a different action.";
            yield return new WaitForSeconds(1.5f);
            dialogueText.text = "Choose an action: Chant, Heal, Item";
            yield return new WaitForSeconds(4f);
            PlayerTurn();
        }
        else
        {
            playerUnit.MPCharge(50);
            playerHUD.SetMP(Unit.playerCurrentMP, playerUnit.maxMP);
            
            yield return new WaitForSeconds(1.5f);
            state = BattleState.ENEMYTURN;
            StartCoroutine(EnemyTurn());
        }
    }

    /// <summary>
    /// The attack is decided by the quiz. The battle scene reloads and CheckResult acts on the
    /// stored result.
    /// </summary>
    public void OnAttackButton()
    {
        SceneManager.LoadScene("Typer");
    }

    public void OnHealButton() // when the "heal" button is clicked, subtract from the player's turn and add dmg to th hp
    {
        // Button presses outside the player's turn are ignored.
        if(state != BattleState.PLAYERTURN)
            return;

        //if player doenst have enuf mp
        if(Unit.playerCurrentMP <= 0)
        {
            dialogueText.text = "Not enough MP! Use an MP potion to replenish your MP.";
            StartCoroutine(WaitAndReturnToPlayerTurn());
            return;
        }
        
        else
        {
            DisableButtons();
            StartCoroutine(PlayerHeal());
        }
    }

   

    public void OnChargeButton() // when the "charge" button is clicked, subtract from the player's turn and reduce dmg to th hp
    {
        if(state != BattleState.PLAYERTURN)
            return;

        //if player doenst have enuf mp
        if(Unit.playerCurrentMP <= 0)
        {
            dialogueText.text = "Not enough MP! Use an MP potion to replenish your MP.";
            StartCoroutine(WaitAndReturnToPlayerTurn());
            return;
        }

        // Presses 1 to 3 charge. From the 4th press on, the message shows and no charge happens
        // until EndBattle resets the counter.
        counter++;
        Debug.Log("counter is "+counter);
        if(counter == 1)
        {
            dialogueText.text = "You already used 1 chance of your charges, you have 2 chances left.";
        }
        else if(counter == 2)
        {
            dialogueText.text = "You already used 2 chances of your charges, you have 1 chance left.";
        }
        else if(counter == 3)
        {
            dialogueText.text = "You already used up all your charges.";
        }
        else 
        {
            dialogueText.text = "No charges left";
            StartCoroutine(WaitAndReturnToPlayerTurn());
            return;
        }
        DisableButtons();
        StartCoroutine(PlayerCharge());
        
    }

    /// <summary>
    /// Attack, heal and charge are toggled together, so no second action starts while one runs.
    /// </summary>
    private void DisableButtons()
    {
        attackButton.interactable = false;
        healButton.interactable = false;
        chargeButton.interactable = false;
    }

    private void EnableButtons()
    {
        attackButton.interactable = true;
        healButton.interactable = true;
        chargeButton.interactable = true;
    }

    /// <summary>
    /// This returns control to the player after 3 seconds without spending the turn.
    /// </summary>
    IEnumerator WaitAndReturnToPlayerTurn(){
        yield return new WaitForSeconds(3f);
        PlayerTurn();
    }

    

    /// <summary>
    /// This loads the scene at build index 1.
    /// </summary>
    public void DragNDropRandom()
    {
        SceneManager.LoadScene(1);
    }

    public void updateHUD() // always updates hud
    {
        playerHUD.SetHP(Unit.playerCurrentHP,playerUnit.maxHP);
        playerHUD.SetMP(Unit.playerCurrentMP,playerUnit.maxMP);
    }
}
