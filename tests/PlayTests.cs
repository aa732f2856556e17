/*
 * Exercises menus, key-driven panels, dragging, objects kept across scene loads and unit stat
 * arithmetic. Each test builds its own scene with Load, then calls the scripts' public methods or
 * presses keys through Host. Static flags such as PauseMenu.isPaused and OptionExit.isOpen are
 * cleared by the tests themselves, because the base constructor does not reset them.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Help, pause, options, exit, drag and drop, persistent objects and units.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void HelpOpensAndClosesAndItsMessageCoversTheButtons()
    {
        HelpMenu help = null;
        HelpMenuBattleScene battleHelp = null;
        Load("BattleScene", () =>
        {
            help = Make<HelpMenu>("Help");
            help.HelpPanel = Make("HelpPanel");
            help.infoText = Make<TMP_InputField>("Info");
            help.buttonsCanvasGroup = Make<CanvasGroup>("Buttons");
            battleHelp = Make<HelpMenuBattleScene>("BattleHelp");
            battleHelp.HelpPanel = Make("BattleHelpPanel");
        });
        // ShowMessage hides the button group completely (alpha 0, no interaction, no raycasts);
        // HideMessage brings alpha and raycasts back.
        help.CloseHelpPanel();
        Assert.False(help.HelpPanel.activeSelf);
        help.OpenHelpPanel();
        Assert.True(help.HelpPanel.activeSelf);
        help.ShowMessage();
        Assert.True(help.infoText.gameObject.activeSelf);
        Assert.Equal(0, help.buttonsCanvasGroup.alpha);
        Assert.False(help.buttonsCanvasGroup.interactable);
        Assert.False(help.buttonsCanvasGroup.blocksRaycasts);
        help.HideMessage();
        Assert.False(help.infoText.gameObject.activeSelf);
        Assert.Equal(1, help.buttonsCanvasGroup.alpha);
        Assert.True(help.buttonsCanvasGroup.blocksRaycasts);

        // New objects start active, so the first F1 closes the battle help panel and the second
        // opens it again; an empty frame separates the two presses.
        Host.Press(KeyCode.F1);
        Host.Frame();
        Assert.False(battleHelp.HelpPanel.activeSelf);
        Host.Frame();
        Host.Press(KeyCode.F1);
        Host.Frame();
        Assert.True(battleHelp.HelpPanel.activeSelf);
    }

    [Fact]
    public void EscapePausesAndContinuesAndTheMenuButtonLeaves()
    {
        PauseMenu pause = null;
        PauseMenu.isPaused = false;
        Load("World 1.1", () =>
        {
            pause = Make<PauseMenu>("Pause");
            pause.PausePanel = Make("PausePanel");
            pause.PausePanel.SetActive(false);
        });
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(pause.PausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(PauseMenu.isPaused);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(pause.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Leaving through LoadMenu while paused must put timeScale back to 1, or time-based
        // updates in the main menu would stay stopped.
        pause.Pause();
        pause.LoadMenu();
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal("MainMenueScene", ActiveScene);
    }

    [Fact]
    public void OptionsToggleAndExitSavesTheGame()
    {
        OptionExit options = null;
        Exit exit = null;
        OptionExit.isOpen = false;
        Load("World 1.1", () =>
        {
            Set(Make<DataPersistenceManager>("DataPersistenceManager"), "fileName", "exit.game");
            options = Make<OptionExit>("Options");
            options.optionPanel = Make("OptionPanel");
            exit = Make<Exit>("Exit");
        });
        options.Option();
        Assert.True(options.optionPanel.activeSelf);
        options.Option();
        Assert.False(options.optionPanel.activeSelf);

        // Before NewGame there is no game data and exiting writes no file; after NewGame the same
        // call saves exit.game under persistentDataPath.
        exit.OnExit();
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "exit.game")));
        DataPersistenceManager.instance.NewGame();
        exit.OnExit();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "exit.game")));
    }

    [Fact]
    public void DragMovesByTheScaledDeltaAndResetPutsItBack()
    {
        DragNDrop drag = null;
        CanvasGroup group = null;
        Load("DragScene", () =>
        {
            drag = Make<DragNDrop>("Block");
            drag.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(10, 10);
            group = drag.gameObject.AddComponent<CanvasGroup>();
            drag.myCanvas = Make<Canvas>("Canvas");
            drag.myCanvas.scaleFactor = 2;
        });
        // Delta (10, 4) divided by canvas scale 2 gives (5, 2), which moves the block from (10,
        // 10) to (15, 12).
        var pointer = new PointerEventData { delta = new Vector2(10, 4) };
        drag.OnPointerDown(pointer);
        drag.OnBeginDrag(pointer);
        Assert.False(group.blocksRaycasts);
        drag.OnDrag(pointer);
        drag.OnEndDrag(pointer);
        Assert.True(group.blocksRaycasts);
        RectTransform rect = drag.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(15, 12), rect.anchoredPosition);
        drag.ResetPosition();
        Assert.Equal(new Vector2(10, 10), rect.anchoredPosition);
    }

    GameObject music, slot;

    void SceneWithMusic(string name)
    {
        Load(name, () =>
        {
            music = Make<BackgroundMusic>("Music").gameObject;
            slot = Make<DontDestroy>("Canvas").gameObject;
        });
    }

    [Fact]
    public void TheFirstMusicAndPersistentObjectsOutliveSceneLoads()
    {
        // The second scene brings its own music and persistent canvas. Those copies are destroyed,
        // while the first scene's objects survive the load.
        SceneWithMusic("MainMenueScene");
        GameObject firstMusic = music, firstSlot = slot;
        SceneWithMusic("World 1.1");
        Assert.False(firstMusic == null);
        Assert.False(firstSlot == null);
        Assert.True(music == null);
        Assert.True(slot == null);
    }

    [Fact]
    public void UnitsClampTheirStatsAndCountTheirDead()
    {
        PlayerUnit player = Make<PlayerUnit>("Player");
        player.maxHP = player.maxMP = 100;
        PlayerUnit.currentHP = PlayerUnit.currentMP = 100;
        int changes = 0;
        player.OnHPChanged += () => changes++;
        // Starting from 100, healing 30 stays at the max of 100, damage 150 clamps at 0, and an MP
        // cut of 120 clamps at 0; these four calls raise OnHPChanged three times.
        player.TakeHeal(30);
        Assert.Equal(100, player.HP);
        player.TakeDamage(150);
        Assert.Equal(0, player.HP);
        player.increaseHP(70);
        player.decreaseMP(120);
        Assert.Equal(0, player.MP);
        Assert.Equal(3, changes);
        // TakeDamage2 does not clamp. After increaseHP(70), taking 60 leaves 10 and returns false
        // (alive); taking 20 then leaves −10 and returns true (dead).
        Assert.False(player.TakeDamage2(60));
        Assert.True(player.TakeDamage2(20));
        Assert.Equal(-10, PlayerUnit.currentHP);

        BoarUnit boars = Make<BoarUnit>("Boars");
        // Both boars start at 30 after resetBoar. A hit of 40 kills the first, hits of 20 then 10
        // kill the second, and only then is allDead true.
        boars.resetBoar();
        Assert.True(boars.Boar1TakeDamage(40));
        Assert.False(boars.allDead());
        Assert.False(boars.Boar2TakeDamage(20));
        Assert.True(boars.Boar2TakeDamage(10));
        Assert.True(boars.allDead());
        boars.resetBoar();
        Assert.Equal(30, BoarUnit.boar1CurrentHP);
    }
}
