/*
 * Drives the overworld scripts inside scenes that each test builds. World sets up a tagged player
 * with controller and collision script, plus an inventory, then runs an optional extra builder.
 * WorldWithNpc and WorldWithEnemies extend it with a dialogue NPC or with five EnemyInfo objects
 * wired to the collision script. Tests call input callbacks and send trigger messages directly,
 * advance time with Host, and then read positions, animator parameters, the game's static fields
 * and the active scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>The overworld: moving, enemies, NPCs, exits, encounters and the inventory.</summary>
public class OverworldTests : GameTest
{
    /// <summary>
    /// These fields hold objects from the latest World call; each reload replaces them, so a test
    /// that loads twice reads the new scene's objects.
    /// </summary>
    GameObject player, dialogBox;
    CollisionScript collision;
    InventoryManager inventory;

    /// <summary>A world scene: the player with CollisionScript, and the inventory canvas.</summary>
    void World(string name, System.Action more = null)
    {
        Load(name, () =>
        {
            player = Make("Player");
            player.tag = "Player";
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<Animator>();
            player.AddComponent<SpriteRenderer>();
            player.AddComponent<Collider2D>();
            dialogBox = Make("DialogBox");
            dialogBox.SetActive(false);
            Set(player.AddComponent<PlayerController>(), "DialogBox", dialogBox);
            collision = player.AddComponent<CollisionScript>();
            // CollisionScript reports this value as staticCurrentScene, which
            // TouchingAWildEnemyStartsItsBattle reads back.
            collision.currentScene = name;
            inventory = Make<InventoryManager>("InventoryCanvas");
            inventory.InventoryMenu = Make("InventoryMenu", inventory.gameObject);
            // One slot with a limit of 3, so a pickup of 5 leaves 2 behind; tests replace the
            // array when they need more slots.
            inventory.itemSlot = new[] { new ItemSlot() };
            inventory.maxNumberOfItems = 3;
            more?.Invoke();
        });
    }

    /// <summary>
    /// Builds a callback context straight from a value and a phase, so input handlers run without
    /// any input device.
    /// </summary>
    static InputAction.CallbackContext Input(object value, InputActionPhase phase) => new InputAction.CallbackContext(value, phase);

    [Fact]
    public void ThePlayerMovesFacesAndAttacks()
    {
        World("World 1.1");
        PlayerController controller = player.GetComponent<PlayerController>();
        Animator animator = player.GetComponent<Animator>();
        // Moving left, the player covers 0.1 units in 0.1 s, one unit per second, and facing left
        // flips the sprite.
        controller.OnMove(Input(new Vector2(-1, 0), InputActionPhase.Performed));
        Assert.True(controller.IsMoving);
        Assert.Equal(-1, animator.GetFloat("XInput"));
        Assert.True(animator.GetBool("isMoving"));
        Host.Run(0.1f);
        Assert.Equal(-0.1f, player.transform.position.x, 4);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);

        // With the dialog box active, another 0.1 s must leave x at -0.1, because movement is
        // held.
        dialogBox.SetActive(true);
        Host.Run(0.1f);
        Assert.Equal(-0.1f, player.transform.position.x, 4);
        dialogBox.SetActive(false);
        // Cancelling stops the walk, but XInput keeps -1, so the player still faces the last
        // direction.
        controller.OnMove(Input(Vector2.zero, InputActionPhase.Canceled));
        Assert.False(animator.GetBool("isMoving"));
        Assert.Equal(-1, animator.GetFloat("XInput"));

        // Started sets IsAttack, Canceled clears the animator's isAttack flag, and an OnFire
        // message sets a separate Attack flag.
        controller.OnAttack(Input(null, InputActionPhase.Started));
        Assert.True(controller.IsAttack);
        controller.OnAttack(Input(null, InputActionPhase.Canceled));
        Assert.False(animator.GetBool("isAttack"));
        player.SendMessage("OnFire", null);
        Assert.True(animator.GetBool("Attack"));
    }

    [Fact]
    public void AChasingEnemyClosesInOnlyWhenNear()
    {
        // The target stays at the origin. At x = 5 the chaser is farther than distanceBetween 4
        // and must not move. At x = 3 it is in range, and at speed 2 for 0.5 s it covers 1 unit,
        // reaching x = 2.
        AIChase chaser = null;
        Load("World 1.1", () =>
        {
            GameObject target = Make("Player");
            chaser = Make<AIChase>("Chaser");
            chaser.player = target;
            chaser.speed = 2;
            chaser.distanceBetween = 4;
            chaser.transform.position = new Vector3(5, 0, 0);
        });
        Host.Run(0.5f);
        Assert.Equal(5, chaser.transform.position.x);
        chaser.transform.position = new Vector3(3, 0, 0);
        Host.Run(0.5f);
        Assert.Equal(2, chaser.transform.position.x, 3);
    }

    [Fact]
    public void AnEnemyWalksUpAttacksAndCoolsDown()
    {
        Enemy enemy = null;
        Load("World 1.1", () =>
        {
            Make("Player").tag = "Player";
            enemy = Make<Enemy>("Enemy");
            enemy.animator = enemy.gameObject.AddComponent<Animator>();
            enemy.transform.position = new Vector3(9, 0, 0);
        });
        // With the player at the origin, half a second takes the enemy from 3.5 to 2.0, a pace of
        // 3 units per second. On the next 0.1 s frame it attacks and stays put.
        enemy.transform.position = new Vector3(3.5f, 0, 0);
        Host.Frame(0.5f);
        Assert.Equal(2f, enemy.transform.position.x, 3);
        Assert.False(enemy.animator.GetBool("Attack"));
        Host.Frame(0.1f);
        Assert.True(enemy.animator.GetBool("Attack"));
        Assert.Equal(2f, enemy.transform.position.x, 3);
        // Clearing Attack by hand makes the next attack visible. The enemy walks another 1.5 units
        // to 0.5, no attack follows within 0.4 s, and one is expected two 0.1 s frames later.
        enemy.animator.SetBool("Attack", false);
        Host.Frame(0.5f);
        Assert.Equal(0.5f, enemy.transform.position.x, 3);
        Host.Frame(0.4f);
        Assert.False(enemy.animator.GetBool("Attack"));
        Host.Frame(0.1f);
        Host.Frame(0.1f);
        Assert.True(enemy.animator.GetBool("Attack"));
    }

    GameObject npc;
    DialogueManager manager;

    /// <summary>
    /// The NPC name is a parameter because the tests expect different outcomes from a battle NPC
    /// and a parchment NPC.
    /// </summary>
    void WorldWithNpc(string npcName)
    {
        World("World 1.2", () =>
        {
            manager = Make<DialogueManager>("DialogueManager");
            manager.dialogueBox = Make("DialogueBox");
            manager.characterName = Make<TextMeshProUGUI>("Name");
            manager.dialogueArea = Make<TextMeshProUGUI>("Area");
            manager.typingSpeed = 0.02f;
            npc = Make(npcName);
            DialogueTrigger trigger = npc.AddComponent<DialogueTrigger>();
            trigger.enemy1 = Make("Boar");
            trigger.enemy1.AddComponent<EnemyInfo>().inputEnemyName = "Boar";
            trigger.dialogue = new Dialogue();
            foreach (string line in new[] { "Hi!", "Fight me." })
                trigger.dialogue.dialogueLines.Add(new DialogueLine { character = new DialogueCharacter { name = "Guard" }, line = line });
        });
    }

    [Fact]
    public void TalkingToABattleNpcLeadsToItsBattle()
    {
        WorldWithNpc("NPC (1)");
        // Right after the trigger only the first letter shows. At 0.02 s per character, 3 × 0.02 =
        // 0.06 s later the whole "Hi!" is shown.
        npc.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.True(manager.dialogueBox.activeSelf);
        Assert.Equal("Guard", manager.characterName.text);
        Assert.Equal("H", manager.dialogueArea.text);
        Host.Run(0.06f);
        Assert.Equal("Hi!", manager.dialogueArea.text);
        Assert.Equal("NPC (1)", DialogueTrigger.npcHIT);
        Assert.Equal("Boar", DialogueTrigger.enemyName);
        Assert.Equal(1, CollisionScript.start);
        manager.DisplayNextDialogueLine();
        Host.Run(0.2f);
        Assert.Equal("Fight me.", manager.dialogueArea.text);
        // Advancing past the last line closes the box, and the battle scene loads on the following
        // frame.
        manager.DisplayNextDialogueLine();
        Assert.False(manager.dialogueBox.activeSelf);
        Host.Frame();
        Assert.Equal("BattleScene2", ActiveScene);
    }

    [Fact]
    public void AParchmentNpcIsReadOnceAndOnlyThePlayerStartsATalk()
    {
        WorldWithNpc("NPC template 1.2.1");
        // The NPC's own collider carries no Player tag, so touching it must not start a talk.
        npc.SendMessage("OnTriggerEnter2D", npc.AddComponent<Collider2D>());
        Assert.False(manager.dialogueBox.activeSelf);
        npc.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        manager.DisplayNextDialogueLine();
        manager.DisplayNextDialogueLine();
        Assert.Equal(1, DialogueTrigger.npcParchmentCounter);
        Host.Frame();
        Assert.Equal("World 1.2 Parchment Data Type Info", ActiveScene);

        // Reloading the world does not reset the static parchment counter, so the same NPC stays
        // silent the second time.
        WorldWithNpc("NPC template 1.2.1");
        npc.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.False(manager.dialogueBox.activeSelf);
    }

    /// <summary>
    /// Makes a tagged object with a collider, reports it to the player as a trigger contact, then
    /// runs one frame so any scene change it requests takes effect.
    /// </summary>
    GameObject Touching(string name, string tag)
    {
        GameObject other = Make(name);
        other.tag = tag;
        Collider2D collider = other.AddComponent<Collider2D>();
        player.SendMessage("OnTriggerEnter2D", collider);
        Host.Frame();
        return other;
    }

    [Fact]
    public void WorldExitsFollowTheRoute()
    {
        // Route under test: World 1.2 leads back to 1.1, World 3.3 leads to EndingScene, and a
        // Cave exit leaves the scene unchanged.
        World("World 1.2");
        Touching("Exit", "NextWorld");
        Assert.Equal("World 1.1", ActiveScene);
        World("World 3.3");
        Touching("Exit", "NextWorld");
        Assert.Equal("EndingScene", ActiveScene);
        World("Cave");
        Touching("Exit", "NextWorld");
        Assert.Equal("Cave", ActiveScene);
    }

    GameObject[] enemies;

    /// <summary>
    /// Enemy i gets spawn count i+1 and scene "Scene"+i, so the values read back show which enemy
    /// was chosen; only the first enemy's name can vary.
    /// </summary>
    void WorldWithEnemies(string firstEnemy = "Boar")
    {
        World("World 1.1", () =>
        {
            enemies = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                enemies[i] = Make("Enemy" + i);
                EnemyInfo info = enemies[i].AddComponent<EnemyInfo>();
                info.inputEnemyName = i == 0 ? firstEnemy : "Boar";
                info.inputSpawnCount = i + 1;
                info.inputEnemyScene = "Scene" + i;
            }
            collision.enemy1 = enemies[0];
            collision.enemy2 = enemies[1];
            collision.enemy3 = enemies[2];
            collision.enemy4 = enemies[3];
            collision.enemy5 = enemies[4];
        });
    }

    [Fact]
    public void TouchingAWildEnemyStartsItsBattle()
    {
        // The builders are null because only each battle scene's build index is checked: 0 for
        // boars and 12 for goblins.
        Host.AddScene("BoarBattle", 0, null);
        Host.AddScene("GoblinBattle", 12, null);
        WorldWithEnemies();
        Assert.False(inventory.InventoryMenu.activeSelf);
        Assert.Equal("World 1.1", CollisionScript.staticCurrentScene);
        // An object named Boar2 yields spawn count 2 and Scene1, the values of enemies[1].
        Touching("Boar2", "Enemies");
        Assert.Equal("Boar", CollisionScript.enemyName);
        Assert.Equal(2, CollisionScript.spawnCount);
        Assert.Equal("Scene1", CollisionScript.enemyScene);
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        WorldWithEnemies();
        Touching("Boar1", "Enemies");
        Assert.Equal(1, CollisionScript.spawnCount);
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        // With the first enemy named Goblin, the goblin battle at index 12 loads. After three
        // touches start reads 3, since World reloads do not reset it.
        WorldWithEnemies("Goblin");
        Touching("Goblin1", "Enemies");
        Assert.Equal("Goblin", CollisionScript.enemyName);
        Assert.Equal(12, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(3, CollisionScript.start);
    }

    [Fact]
    public void APickupTakesWhatFitsAndStaysWithTheRest()
    {
        Item big = null, small = null;
        World("World 1.1", () =>
        {
            big = Make<Item>("Potions");
            Set(big, "itemName", "Potion");
            Set(big, "quantity", 5);
            small = Make<Item>("Potion");
            Set(small, "itemName", "Potion");
            Set(small, "quantity", 1);
        });
        Collider2D body = player.GetComponent<Collider2D>();
        // With one slot limited to 3, three potions go in and 2 stay on the pickup, which is not
        // destroyed.
        big.SendMessage("OnTriggerEnter2D", body);
        Host.Frame();
        Assert.Equal(3, inventory.itemSlot[0].quantity);
        Assert.Equal(2, Get(big, "quantity"));
        Assert.False(big == null);

        // With fresh empty slots, the single potion fills slot 0 and the pickup, now fully taken,
        // is destroyed, so Unity's == null reports true.
        inventory.itemSlot = new[] { new ItemSlot(), new ItemSlot() };
        small.SendMessage("OnTriggerEnter2D", body);
        Host.Frame();
        Assert.True(small == null);
        Assert.Equal("Potion", inventory.itemSlot[0].itemName);
        Assert.Equal(1, inventory.itemSlot[0].quantity);
    }

    [Fact]
    public void InventorySlotsFillTheSameItemFirstThenEmptyOnes()
    {
        World("World 1.1");
        // Slot limit 3. Mana 1 takes slot 0 and Potion 2 takes slot 1. The second Potion 2 tops
        // slot 1 up to 3 and puts the extra 1 in slot 2. With no slot left, both Stones come back
        // as the returned leftover.
        inventory.itemSlot = new[] { new ItemSlot(), new ItemSlot(), new ItemSlot() };
        Assert.Equal(0, inventory.AddItem("Mana", 1, null));
        Assert.Equal(0, inventory.AddItem("Potion", 2, null));
        Assert.Equal(0, inventory.AddItem("Potion", 2, null));
        Assert.Equal(new[] { "Mana", "Potion", "Potion" }, System.Array.ConvertAll(inventory.itemSlot, s => s.itemName));
        Assert.Equal(new[] { 1, 3, 1 }, System.Array.ConvertAll(inventory.itemSlot, s => s.quantity));
        Assert.Equal(2, inventory.AddItem("Stone", 2, null));
    }

    [Fact]
    public void TheInventoryButtonTogglesTheWindowAndItCanBeRemoved()
    {
        InventoryButton button = null;
        InventoryDestroy remover = null;
        World("World 1.1", () =>
        {
            button = Make<InventoryButton>("InventoryButton");
            remover = Make<InventoryDestroy>("CloseButton");
        });
        Assert.False(inventory.InventoryMenu.activeSelf);
        button.OnItemClick();
        Assert.True(inventory.InventoryMenu.activeSelf);
        button.OnItemClick();
        Assert.False(inventory.InventoryMenu.activeSelf);
        // Destroy takes effect at the end of the frame, so a frame passes before the canvas is
        // looked up by its root path.
        remover.DestroyInventoryOnClick();
        Host.Frame();
        Assert.Null(GameObject.Find("/InventoryCanvas"));
    }

    [Fact]
    public void TheEnemyAliveListCoversEveryEnemyOfTheWorld()
    {
        WorldWithEnemies();
        EnemyInfo info = enemies[0].GetComponent<EnemyInfo>();
        // setInputIsAlive fills one true flag per enemy of the world, five here; isAliveFalse(1)
        // clears only index 1.
        info.setInputIsAlive();
        info.isAliveFalse(1);
        Assert.Equal(new[] { true, false, true, true, true }, EnemyInfo.inputIsAlive);
    }
}
