/*
 * Plays the battle scene through its timed sequence, then checks the lesson shown after a won
 * battle. Each battle test sets the statics the battle reads (the foe, the quiz result in
 * Typer.isCorrect, the scene to return to, HP, MP and flags) and builds the scene with LoadBattle.
 * It then steps the host with Host.Run or Host.Frame and checks dialogue text, bar widths, button
 * states and the statics. Bars are 200 wide when full: the hero's give 2 per HP or MP out of 100,
 * and the boar's give 200/60 per HP out of 60. Statics outlive a reload, which several tests rely
 * on.
 */
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The turn-based battle and the lesson after it.</summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// Each LoadBattle replaces this, so after a second load it holds the new scene's objects.
    /// </summary>
    Battle battle;

    /// <summary>A boar battle against "NPC", entered with the given quiz result.</summary>
    void LoadBattle(int quizResult, int heroMp = 100)
    {
        DialogueTrigger.npcHIT = "NPC";
        DialogueTrigger.enemyName = "Boar";
        // As the tests show, 0 opens on the action menu, 1 lands an attack and 2 passes the turn
        // to the enemy. staticCurrentScene is the scene a finished battle returns to.
        Typer.isCorrect = quizResult;
        CollisionScript.staticCurrentScene = "World 1.2";
        Load("BattleScene", () =>
        {
            battle = BuildBattle();
            // This is set on the hero prefab's Unit inside the build callback. At 0, a correct
            // answer is refused for lack of MP.
            battle.playerPrefab.GetComponent<Unit>().currentMP = heroMp;
        });
    }

    [Fact]
    public void ACorrectAnswerHitsTheEnemyThenTheEnemyHitsBack()
    {
        LoadBattle(1);
        Assert.Equal("An enemy Boar approaches...", battle.dialogue.text);
        Assert.Equal(200, battle.enemyHp.sizeDelta.x);
        Assert.False(battle.menu.activeSelf);
        // The waits add up to 2, 3, 4.5, 6 and 7.5 s, which mark the player turn, the attack
        // message, the enemy attack, the hit landing and the menu coming back.
        Host.Run(2);
        Assert.Equal(BattleState.PLAYERTURN, battle.system.state);
        Host.Run(1);
        Assert.Equal("The attack is successful!", battle.dialogue.text);
        // The boar drops from 60 to 40 HP, so the bar is 200 × 40 / 60 ≈ 133.333, compared to 3
        // decimals.
        Assert.Equal(200 * 40 / 60f, battle.enemyHp.sizeDelta.x, 3);
        Host.Run(1.5f);
        Assert.Equal("Boar attacks!", battle.dialogue.text);
        Host.Run(1.5f);
        // A boar hit costs 30, so hero HP goes from 100 to 70 and the bar from 200 to 2 × 70 =
        // 140.
        Assert.Equal(140, battle.playerHp.sizeDelta.x, 3);
        Host.Run(1.5f);
        Assert.Equal("Choose an action to perform", battle.dialogue.text);
        Assert.True(battle.menu.activeSelf);
        Assert.True(battle.attack.interactable);
    }

    [Fact]
    public void ACorrectAnswerWithoutMpDoesNotAttack()
    {
        LoadBattle(1, 0);
        Host.Run(2);
        Assert.Equal("Not enough MP! Use an MP potion to replenish your MP.", battle.dialogue.text);
        Host.Run(3);
        Assert.Equal("Choose an action to perform", battle.dialogue.text);
        // Neither side lost HP and the menu is back, so no enemy hit followed the refused attack.
        Assert.Equal(60, Unit.boarCurrentHP);
        Assert.Equal(100, Unit.playerCurrentHP);
    }

    [Fact]
    public void ASkippedTurnLetsTheEnemyGoFirst()
    {
        // Because the flag is set before loading, the battle opens on the enemy's turn, and the
        // flag is already cleared when the load returns.
        BattleSystem.playerSkippedTurn = true;
        LoadBattle(0);
        Assert.Equal(BattleState.ENEMYTURN, battle.system.state);
        Assert.False(BattleSystem.playerSkippedTurn);
        Host.Run(1.5f);
        Assert.Equal(140, battle.playerHp.sizeDelta.x, 3);
    }

    [Fact]
    public void AWrongAnswerGivesTheEnemyTheTurn()
    {
        LoadBattle(2);
        Host.Run(3.6f);
        // The hero takes one boar hit (100 → 70) and the boar takes no damage.
        Assert.Equal(70, Unit.playerCurrentHP);
        Assert.Equal(60, Unit.boarCurrentHP);
    }

    [Fact]
    public void KillingTheEnemyWinsAndReturnsToTheOverworld()
    {
        // This is exactly one 20-point attack (60 → 40 above), so the first hit kills.
        Unit.boarCurrentHP = 20;
        LoadBattle(1);
        Host.Run(4.5f);
        Assert.Equal("You won the battle!", battle.dialogue.text);
        Assert.True(BattleSystem.win);
        Assert.Equal(BattleState.WON, battle.system.state);
        // The return happens on the next frame, after which both HP statics are back at their
        // starting 60 and 100.
        Host.Frame();
        Assert.Equal("World 1.2", ActiveScene);
        Assert.Equal(60, Unit.boarCurrentHP);
        Assert.Equal(100, Unit.playerCurrentHP);
    }

    [Fact]
    public void LosingRestartsThatNpcsQuizAndReturnsToTheOverworld()
    {
        // Both quiz-progress fields are reached by name. Losing to this NPC is expected to reset
        // Typer's index only.
        Set(typeof(Typer), "currentQuestionIndex", 3);
        Set(typeof(TyperIf), "currentIfQuestionIndex", 3);
        // One boar hit of 30 takes this to 0.
        Unit.playerCurrentHP = 30;
        LoadBattle(2);
        Host.Run(5);
        Assert.Equal("You were defeated.", battle.dialogue.text);
        Assert.Equal(BattleState.LOST, battle.system.state);
        Assert.False(BattleSystem.win);
        Assert.Equal(0, Get(typeof(Typer), "currentQuestionIndex"));
        Assert.Equal(3, Get(typeof(TyperIf), "currentIfQuestionIndex"));
        Host.Frame();
        Assert.Equal("World 1.2", ActiveScene);
    }

    [Fact]
    public void BattleActionsAttackHealAndCharge()
    {
        LoadBattle(0);
        Host.Run(2);
        // With a quiz result of 0, attacking leaves for the Typer scene instead of striking.
        battle.system.OnAttackButton();
        Host.Frame();
        Assert.Equal("Typer", ActiveScene);

        // These statics survive the reload, so the heal starts from 40 HP and 50 MP.
        Unit.playerCurrentHP = 40;
        Unit.playerCurrentMP = 50;
        LoadBattle(0);
        Host.Run(2);
        battle.system.OnHealButton();
        Assert.Equal("You feel renewed strength!", battle.dialogue.text);
        // Healing gives 40 + 50 = 90 HP for 25 MP (50 → 25), so the bars are 180 and 50.
        Assert.Equal(90, Unit.playerCurrentHP);
        Assert.Equal(25, Unit.playerCurrentMP);
        Assert.Equal(180, battle.playerHp.sizeDelta.x, 3);
        Assert.Equal(50, battle.playerMp.sizeDelta.x, 3);
        Assert.False(battle.heal.interactable);
        Assert.False(battle.charge.interactable);
        Host.Run(1.5f);
        Assert.Equal(BattleState.ENEMYTURN, battle.system.state);
        Host.Run(4.5f);

        // After the enemy's turn, charging gives MP 25 + 50 = 75 and a bar of 150, and it is the
        // first of three charges.
        battle.system.OnChargeButton();
        Assert.Equal("You already used 1 chance of your charges, you have 2 chances left.", battle.dialogue.text);
        Assert.Equal(75, Unit.playerCurrentMP);
        Assert.Equal(150, battle.playerMp.sizeDelta.x, 3);
    }

    [Fact]
    public void HealAtFullHpAndHealOrChargeWithoutMpSpendNoTurn()
    {
        LoadBattle(0);
        Host.Run(2);
        battle.system.OnHealButton();
        Assert.Equal("Your HP is already full! Choose a different action.", battle.dialogue.text);
        Host.Run(5.5f);
        Assert.Equal("Choose an action to perform", battle.dialogue.text);
        // MP is unchanged and the menu is back after the wait, so the refused heal spent no MP.
        Assert.Equal(100, Unit.playerCurrentMP);

        Unit.playerCurrentHP = 50;
        Unit.playerCurrentMP = 0;
        battle.system.OnHealButton();
        Assert.Equal("Not enough MP! Use an MP potion to replenish your MP.", battle.dialogue.text);
        Assert.Equal(50, Unit.playerCurrentHP);
        Host.Run(3);
        Assert.Equal("Choose an action to perform", battle.dialogue.text);
        Assert.Equal(BattleState.PLAYERTURN, battle.system.state);

        battle.system.OnChargeButton();
        Assert.Equal("Not enough MP! Use an MP potion to replenish your MP.", battle.dialogue.text);
        Assert.Equal(0, Unit.playerCurrentMP);
        // A charge refused for lack of MP leaves the counter at 0, whereas the full-MP refusal in
        // the next test is counted.
        Assert.Equal(0, BattleSystem.counter);
    }

    [Fact]
    public void ChargeAtFullMpSpendsNoTurnAndTheFourthChargeIsRefused()
    {
        LoadBattle(0);
        Host.Run(2);
        battle.system.OnChargeButton();
        Assert.Equal("Your MP is already full! Choose a different action.", battle.dialogue.text);
        Host.Run(5.5f);
        Assert.Equal(BattleState.PLAYERTURN, battle.system.state);
        Unit.playerCurrentMP = 10;
        battle.system.OnChargeButton();
        // The full-MP refusal above already counted, so this first real charge reports 2 used, and
        // MP goes 10 + 50 = 60.
        Assert.Equal("You already used 2 chances of your charges, you have 1 chance left.", battle.dialogue.text);
        Assert.Equal(60, Unit.playerCurrentMP);
        Host.Run(4.5f);
        Unit.playerCurrentMP = 10;
        battle.system.OnChargeButton();
        Assert.Equal("You already used up all your charges.", battle.dialogue.text);
        Host.Run(4.5f);
        Unit.playerCurrentMP = 10;
        battle.system.OnChargeButton();
        Assert.Equal("No charges left", battle.dialogue.text);
        Assert.Equal(10, Unit.playerCurrentMP);
        Host.Run(3);
        Assert.Equal(BattleState.PLAYERTURN, battle.system.state);
        // All four presses count, including the refused first and fourth, and the fourth leaves MP
        // at 10.
        Assert.Equal(4, BattleSystem.counter);
    }

    [Fact]
    public void APotionHealsInBattleAndLeavesTheInventory()
    {
        InventoryManager inventory = null;
        DialogueTrigger.npcHIT = "NPC";
        DialogueTrigger.enemyName = "Boar";
        Load("BattleScene", () =>
        {
            battle = BuildBattle();
            inventory = Make<InventoryManager>("InventoryCanvas");
            inventory.InventoryMenu = Make("InventoryMenu", inventory.gameObject);
            inventory.itemSlot = new[] { new ItemSlot() };
            inventory.maxNumberOfItems = 9;
            ItemSO potion = ScriptableObject.CreateInstance<ItemSO>();
            potion.itemName = "Health Potion";
            potion.statToChange = ItemSO.StatToChange.health;
            potion.amountToChangeStat = 30;
            inventory.itemSOs = new[] { potion };
        });
        inventory.AddItem("Health Potion", 1, null);

        inventory.UseItem("Health Potion");
        // Used at full HP, the potion is kept.
        Assert.Equal(1, inventory.itemSlot[0].quantity);

        Unit.playerCurrentHP = 40;
        // HP was written straight into the static, so the HUD is redrawn before the bar is read:
        // 40 × 2 = 80.
        battle.system.updateHUD();
        Assert.Equal(80, battle.playerHp.sizeDelta.x, 3);
        inventory.UseItem("Health Potion");
        // The potion's 30 takes HP from 40 to 70 and the bar to 140, and the emptied slot also
        // loses its name.
        Assert.Equal(70, Unit.playerCurrentHP);
        Assert.Equal(140, battle.playerHp.sizeDelta.x, 3);
        Assert.Equal(0, inventory.itemSlot[0].quantity);
        Assert.Null(inventory.itemSlot[0].itemName);

        Unit.playerCurrentHP = 70;
        inventory.UseItem("Health Potion");
        // With the slot empty, another use changes nothing.
        Assert.Equal(70, Unit.playerCurrentHP);
        Assert.Equal(0, inventory.itemSlot[0].quantity);
        Assert.Null(inventory.itemSlot[0].itemName);
    }

    [Fact]
    public void TheEnemyFlashesWhenACorrectAnswerLands()
    {
        LoadBattle(1);
        Color own = battle.enemySprite.color;
        Host.Run(2);
        // The hit tints the enemy red, and 0.2 s later its own colour is back.
        Assert.Equal(Color.red, battle.enemySprite.color);
        Host.Run(0.2f);
        Assert.Equal(own, battle.enemySprite.color);
    }

    LessonBox lessonBox;

    /// <summary>
    /// This builds a world scene with a boar whose lesson has one line per topic, Strings then
    /// Printing, plus a lesson box pointing at that boar.
    /// </summary>
    void LoadWorldWithLesson()
    {
        DialogueTrigger.npcHIT = "NPC";
        Load("World 1.2", () =>
        {
            GameObject boar = Make("Boar");
            Lesson lesson = boar.AddComponent<Lesson>();
            lesson.lessonList = new LessonList();
            foreach (string topic in new[] { "Strings", "Printing" })
                lesson.lessonList.lessonLines.Add(new LessonLine { subject = new LessonSubject { topic = topic }, line = topic + " lesson" });
            lessonBox = Make<LessonBox>("LessonBox", Make("Canvas"));
            lessonBox.subjectText = Make<TextMeshProUGUI>("Subject");
            lessonBox.lessonArea = Make<TextMeshProUGUI>("LessonArea");
            lessonBox.enemy1 = boar;
        });
    }

    [Fact]
    public void AWonBattleShowsTheNpcsLessonLineByLine()
    {
        // The win opens the box (scale x 1) on the first line and is consumed, so the second load
        // below finds the box closed (scale x 0).
        BattleSystem.win = true;
        LoadWorldWithLesson();
        Assert.Equal(1, lessonBox.transform.localScale.x);
        Assert.Equal("Strings", lessonBox.subjectText.text);
        Assert.Equal("Strings lesson", lessonBox.lessonArea.text);
        Assert.False(BattleSystem.win);
        lessonBox.LessonNext();
        Assert.Equal("Printing lesson", lessonBox.lessonArea.text);
        lessonBox.LessonNext();
        // Stepping past the last line closes the box by scaling it to 0.
        Assert.Equal(0, lessonBox.transform.localScale.x);

        LoadWorldWithLesson();
        Assert.Equal(0, lessonBox.transform.localScale.x);
    }
}
