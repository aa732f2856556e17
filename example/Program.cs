/*
 * Drives the game with no player at the keys. It points the save folder at a "saves" directory
 * under the working directory and registers four scenes whose build actions create the objects and
 * wire their fields. It then scripts a session through Host: the main menu's new-game click, then
 * a walk into the NPC that prints the dialogue. After that, PlayScene loops over scenes, pressing
 * Attack on each player turn in battles, feeding Typer answers from standard input and printing
 * lessons in the world scene. The static fields carry references from the build actions to the
 * code that plays the scenes, so a scene must be built before its fields are read.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: registers the scenes it plays, built in code from the game's
/// classes as the editor joins them, and plays the opening of the game. Quiz answers are read from
/// standard input, one per line; it stops when the input ends.
/// </summary>
public static class Program
{
    /// <summary>
    /// Filled by the scene build actions and read later by Main, WalkIntoNpc and PlayScene; each
    /// holds the objects of the latest build of its scene, since a load destroys the old scene's
    /// root objects.
    /// </summary>
    static MainMenu menu;
    static Button continueButton;
    static GameObject player, npc, dialogBox;
    static DialogueManager dialogue;
    static LessonBox lessonBox;
    static BattleSystem battle;
    static Text battleText, sample, prompt, typed;
    static RectTransform playerHp, enemyHp;

    public static void Main()
    {
        // Application.persistentDataPath names Host.DataPath, so with the "data.game" file name
        // set in MainMenuScene the save lands in ./saves/data.game and is still there on the next
        // run.
        Host.DataPath = Path.Combine(Directory.GetCurrentDirectory(), "saves");
        // AddScene keeps one entry per name; the number is what a load by build index matches in
        // Host.RequestLoad.
        Host.AddScene("MainMenueScene", 2, MainMenuScene);
        Host.AddScene("World 1.2", 40, WorldScene);
        Host.AddScene("BattleScene", 0, BattleScene);
        Host.AddScene("Typer", 3, TyperScene);

        // Host.Frame carries out a pending load only at the end of a frame. Of the two frames
        // Run(0.04f) gives (0.04 / 0.02, rounded up), the first builds the menu and the second
        // runs its Start and Update.
        SceneManager.LoadScene("MainMenueScene");
        Host.Run(0.04f);
        Console.WriteLine("Continue available: " + continueButton.interactable);
        // The two frames after the click give any scene load it requests time to finish, and the
        // new scene's Start time to run, before WalkIntoNpc reads player and npc.
        menu.OnNewGameClicked();
        Host.Run(0.04f);
        WalkIntoNpc();
        // PlayScene returns true after each scene change it sees, so this plays scene after scene
        // until the lessons are printed or standard input ends.
        while (PlayScene()) { }
    }

    /// <summary>
    /// Puts a new component of type T on a new object of the given name, under parent when one is
    /// given. Build actions run inside Host.LoadNow, which collects added components and calls
    /// Awake and OnEnable only after the action returns, so every field set here is in place first.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Writes a non-public instance field by reflection, as the editor fills serialized fields. A
    /// name that GetField does not find gives null, so the call then throws NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    static void MainMenuScene()
    {
        // DataPersistenceManager keeps its first instance across loads, so a copy made on a later
        // visit to the menu destroys itself in Awake and this first one stays in use.
        Set(Make<DataPersistenceManager>("DataPersistenceManager"), "fileName", "data.game");
        Unit unit = Make<Unit>("UnitManager");
        menu = Make<MainMenu>("MainMenu");
        menu.unitManager = unit.gameObject;
        Set(menu, "newGameButton", Make<Button>("NewGameButton"));
        // continueButton is kept so Main can print its interactable state after the menu's first
        // two frames.
        Set(menu, "continueGameButton", continueButton = Make<Button>("ContinueGameButton"));
    }

    static void WorldScene()
    {
        GameObject canvas = new GameObject("Canvas");
        dialogBox = new GameObject("DialogueBox");
        dialogBox.transform.SetParent(canvas.transform);
        dialogue = Make<DialogueManager>("DialogueManager");
        dialogue.dialogueBox = dialogBox;
        dialogue.characterName = Make<TextMeshProUGUI>("CharacterName", dialogBox);
        dialogue.dialogueArea = Make<TextMeshProUGUI>("DialogueArea", dialogBox);
        dialogue.typingSpeed = 0.02f;

        // These components are looked up again later: WalkIntoNpc gets the PlayerController to
        // move and sends this object's Collider2D to the NPC.
        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Collider2D>();
        Set(player.AddComponent<PlayerController>(), "DialogBox", dialogBox);
        CollisionScript collision = player.AddComponent<CollisionScript>();
        // Matches the name under which Main registers the world scene.
        collision.currentScene = "World 1.2";

        GameObject boar = new GameObject("Boar");
        EnemyInfo info = boar.AddComponent<EnemyInfo>();
        info.inputEnemyName = "Boar";
        Set(info, "id", "boar-npc");
        Lesson lesson = boar.AddComponent<Lesson>();
        lesson.lessonList = new LessonList();
        lesson.lessonList.lessonLines.Add(new LessonLine { subject = new LessonSubject { topic = "Printing" }, line = "System.out.println prints a line of text." });
        lesson.lessonList.lessonLines.Add(new LessonLine { subject = new LessonSubject { topic = "Strings" }, line = "A String holds text between double quotes." });

        npc = new GameObject("NPC");
        npc.transform.position = new Vector3(1, 0, 0);
        npc.AddComponent<Collider2D>();
        DialogueTrigger trigger = npc.AddComponent<DialogueTrigger>();
        trigger.enemy1 = boar;
        trigger.dialogue = new Dialogue();
        foreach (string line in new[] { "Halt, young wizard!", "Show me that you can cast Java spells.", "Defeat my boar!" })
        {
            trigger.dialogue.dialogueLines.Add(new DialogueLine { character = new DialogueCharacter { name = "Guard" }, line = line });
        }

        GameObject inventory = new GameObject("InventoryCanvas");
        InventoryManager inventoryManager = inventory.AddComponent<InventoryManager>();
        inventoryManager.InventoryMenu = new GameObject("InventoryMenu");
        inventoryManager.InventoryMenu.transform.SetParent(inventory.transform);
        // Two slots of at most five items each: adding 7 of one item fills the first slot to 5 and
        // the second to 2. Adding 12 leaves 2 over, which InventoryManager.AddItem returns.
        inventoryManager.itemSlot = new[] { new ItemSlot(), new ItemSlot() };
        inventoryManager.maxNumberOfItems = 5;

        lessonBox = Make<LessonBox>("LessonBox", canvas);
        lessonBox.subjectText = Make<TextMeshProUGUI>("Subject", lessonBox.gameObject);
        lessonBox.lessonArea = Make<TextMeshProUGUI>("LessonArea", lessonBox.gameObject);
        lessonBox.enemy1 = boar;
    }

    static void BattleScene()
    {
        battle = Make<BattleSystem>("BattleSystem", new GameObject("Main Camera"));
        Make<Unit>("UnitManager").maxHP = 100;
        Set(battle, "id", "battle-npc");
        battle.playerPrefab = Unit("Mumei", 20, 100).gameObject;
        battle.enemyPrefab = Unit("Boar", 10, 60).gameObject;
        battle.playerBattleStation = Make<SpriteRenderer>("PlayerBattleStation").transform;
        battle.enemyBattleStation = Make<SpriteRenderer>("EnemyBattleStation").transform;
        // FlashAnimation reads the SpriteRenderer in Awake, so it goes on the station objects that
        // Make gave a SpriteRenderer. Awake is held back until the build ends, after these calls.
        Set(battle, "flashEffectPlayer", battle.playerBattleStation.gameObject.AddComponent<FlashAnimation>());
        Set(battle, "flashEffectEnemy", battle.enemyBattleStation.gameObject.AddComponent<FlashAnimation>());
        new GameObject("ActionMenu");
        battle.dialogueText = battleText = Make<Text>("DialogueText");
        battle.attackButton = Make<Button>("AttackButton");
        battle.healButton = Make<Button>("HealButton");
        battle.chargeButton = Make<Button>("ChargeButton");
        battle.playerHUD = Hud("PlayerHUD", out playerHp);
        battle.enemyHUD = Hud("EnemyHUD", out enemyHp);
    }

    /// <summary>
    /// Builds a fighter at full HP and 100 MP; the name is both the object's name and its unitName.
    /// </summary>
    static Unit Unit(string name, int damage, int maxHP)
    {
        Unit unit = Make<Unit>(name);
        unit.unitName = name;
        unit.damage = damage;
        unit.maxHP = maxHP;
        unit.maxMP = unit.currentMP = 100;
        unit.currentHP = maxHP;
        unit.gameObject.AddComponent<Animator>();
        return unit;
    }

    static BattleHUD Hud(string name, out RectTransform hp)
    {
        BattleHUD hud = Make<BattleHUD>(name);
        // Both bars start 200 wide; PlayScene watches the x size of the HP bars and prints them
        // whenever either changes.
        hud.hpBarRect = hp = Make<RectTransform>(name + "HP", hud.gameObject);
        hud.mpBarRect = Make<RectTransform>(name + "MP", hud.gameObject);
        hp.sizeDelta = hud.mpBarRect.sizeDelta = new Vector2(200, 20);
        return hud;
    }

    static void TyperScene()
    {
        Typer typer = Make<Typer>("Typer");
        // typed, prompt and sample are kept so PlayScene can clear the input field, show the task
        // and print the result.
        typer.playerInputOutput = typed = Make<Text>("PlayerInput");
        typer.displayMistakesOutput = Make<Text>("Mistakes");
        typer.syntaxToTypeOutput = prompt = Make<Text>("SyntaxToType");
        typer.sample = sample = Make<Text>("Sample");
        typer.timerText = Make<Text>("Timer");
    }

    /// <summary>
    /// Moves the player right for half a second (25 frames), then stops it and starts the talk by
    /// hand. There is no physics world and the stub's Rigidbody2D.Cast reports no hits, so the
    /// trigger messages are sent to both sides with SendMessage.
    /// </summary>
    static void WalkIntoNpc()
    {
        PlayerController controller = player.GetComponent<PlayerController>();
        controller.OnMove(new InputAction.CallbackContext(new Vector2(1, 0), InputActionPhase.Performed));
        Host.Run(0.5f);
        controller.OnMove(new InputAction.CallbackContext(Vector2.zero, InputActionPhase.Canceled));
        Console.WriteLine("Player walks to " + player.transform.position + " and meets " + npc.name);
        npc.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        player.SendMessage("OnTriggerEnter2D", npc.GetComponent<Collider2D>());
        // Each pass runs 2 seconds (100 frames) so the current line can finish appearing, then
        // prints it and moves on. The loop ends once the dialogue box is hidden.
        while (dialogBox.activeSelf)
        {
            Host.Run(2f);
            Console.WriteLine(dialogue.characterName.text + ": " + dialogue.dialogueArea.text);
            dialogue.DisplayNextDialogueLine();
        }
        // One more frame lets a scene load requested when the talk ends take place before
        // PlayScene reads the active scene.
        Host.Frame();
    }

    /// <summary>Plays the active scene until it changes; false once the game is over or input ends.</summary>
    static bool PlayScene()
    {
        string scene = SceneManager.GetActiveScene().name;
        Console.WriteLine("== " + scene);
        if (scene == "BattleScene")
        {
            string text = null;
            // Width -1 matches no bar, so the first pass prints both; a null text likewise lets
            // the first non-empty battle text print.
            float playerWidth = -1, enemyWidth = -1;
            while (SceneManager.GetActiveScene().name == scene)
            {
                if (battleText.text != text && battleText.text != "") Console.WriteLine(text = battleText.text);
                if (playerHp.sizeDelta.x != playerWidth || enemyHp.sizeDelta.x != enemyWidth)
                {
                    playerWidth = playerHp.sizeDelta.x;
                    enemyWidth = enemyHp.sizeDelta.x;
                    Console.WriteLine("  player HP bar " + playerWidth + ", enemy HP bar " + enemyWidth);
                }
                // Attack is the only action taken; it is pressed whenever it is the player's turn
                // and the button is interactable, and every other step of the fight is left to the
                // frames.
                if (battle.state == BattleState.PLAYERTURN && battle.attackButton.interactable)
                {
                    Console.WriteLine("> Attack");
                    battle.OnAttackButton();
                }
                Host.Frame();
            }
            // Prints the text that was set in the frame that changed the scene, since the loop
            // stopped before checking it.
            if (battleText.text != text) Console.WriteLine(battleText.text);
            Host.Frame();
            return true;
        }
        if (scene == "Typer")
        {
            Console.WriteLine(prompt.text);
            while (SceneManager.GetActiveScene().name == scene)
            {
                string line = Console.ReadLine();
                if (line == null) return false;
                Console.WriteLine("> " + line);
                // Backspace is pressed one frame at a time until the input field is empty, so an
                // earlier answer is wiped first; each press also types "\b" on the next frame.
                while (typed.text != "")
                {
                    Host.Press(KeyCode.Backspace);
                    Host.Frame();
                }
                // The line and the "\n" from Return arrive together in one Input.inputString on
                // the next frame.
                Host.Type(line);
                Host.Press(KeyCode.Return);
                Host.Frame();
                Console.WriteLine(sample.text);
            }
            Host.Frame();
            return true;
        }
        // Any other scene ends the run: up to ten lesson lines are printed while the lesson box is
        // shown (x scale above 0), and the cap keeps the loop finite.
        for (int i = 0; i < 10 && lessonBox.transform.localScale.x > 0; i++)
        {
            Console.WriteLine(lessonBox.subjectText.text + ": " + lessonBox.lessonArea.text);
            lessonBox.LessonNext();
        }
        return false;
    }
}
