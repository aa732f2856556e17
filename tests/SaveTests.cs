/*
 * Checks saving and loading through DataPersistenceManager with the file data.game. MainMenuScene
 * and World build the menu and world scenes, and tests move between them with
 * SceneManager.LoadScene, running frames so scene scripts can load and save. The player's position
 * and an enemy's EnemyInfo id tell a restored world apart from a freshly placed one.
 */
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    MainMenu menu;
    Button newGame, continueGame;

    void MainMenuScene()
    {
        Set(Make<DataPersistenceManager>("DataPersistenceManager"), "fileName", "data.game");
        GameObject unitManager = Make("UnitManager");
        unitManager.AddComponent<Unit>();
        newGame = Make<Button>("NewGame");
        continueGame = Make<Button>("Continue");
        menu = Make<MainMenu>("MainMenu");
        menu.unitManager = unitManager;
        Set(menu, "newGameButton", newGame);
        Set(menu, "continueGameButton", continueGame);
    }

    [Fact]
    public void MainMenuStartsANewGameThenContinuesTheSave()
    {
        // Loading the main menu is expected to reset these to 100 and 60.
        Unit.playerCurrentHP = 10;
        Unit.boarCurrentHP = 5;
        // World 1.2 at build index 40 places the player at (7, 8), so that position later means
        // the scene's placement was used rather than a saved one.
        Host.AddScene("World 1.2", 40, () => { World(); player.transform.position = Vector3Of(7, 8); });
        Load("MainMenueScene", MainMenuScene, 0);

        Assert.Equal(100, Unit.playerCurrentHP);
        Assert.Equal(60, Unit.boarCurrentHP);
        Assert.False(continueGame.interactable);

        menu.OnNewGameClicked();
        Assert.False(newGame.interactable);
        Assert.False(continueGame.interactable);
        Host.Frame();
        Assert.Equal(40, SceneManagerIndex());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "data.game")));

        // after a battle, New Game again starts where the scene places the player
        CollisionScript.start = 1;
        Host.Frame();
        BackToMenu();
        // A save now exists, so Continue is enabled, yet New Game still places the player at (7,
        // 8).
        Assert.True(continueGame.interactable);
        menu.OnNewGameClicked();
        Host.Frame();
        Host.Frame();
        Assert.Equal(Vector3Of(7, 8), player.transform.position);

        BackToMenu();
        menu.OnContinueGameClicked();
        Host.Frame();
        Assert.Equal("World 1.2", ActiveScene);
    }

    static void BackToMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenueScene");
        Host.Frame();
        Host.Frame();
    }

    static int SceneManagerIndex() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

    PlayerController player;
    GameObject boar;

    void World()
    {
        Set(Make<DataPersistenceManager>("DataPersistenceManager"), "fileName", "data.game");
        GameObject go = Make("Player");
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        player = go.AddComponent<PlayerController>();
        GameObject dialogBox = Make("DialogBox");
        dialogBox.SetActive(false);
        Set(player, "DialogBox", dialogBox);
        boar = Make("Boar1");
        Set(boar.AddComponent<EnemyInfo>(), "id", "boar-1");
    }

    [Fact]
    public void SavedWorldsRestoreThePlayerAndDefeatedEnemies()
    {
        Host.AddScene("World 1.2", 40, World);
        Host.AddScene("BattleScene", 0, () => BuildBattle("boar-1"));
        Load("World 1.1", World);
        DataPersistenceManager.instance.NewGame();
        player.transform.position = Vector3Of(3, 4);
        Host.Frame();

        UnityEngine.SceneManagement.SceneManager.LoadScene("World 1.2");
        Host.Frame();
        Host.Frame();
        // The position does not carry over to another scene: the player starts at (0, 0).
        Assert.Equal(Vector3Of(0, 0), player.transform.position);
        player.transform.position = Vector3Of(5, 6);
        Host.Frame();

        // Static state as after meeting the boar in World 1.2, with Typer.isCorrect 1 and the boar
        // at 10 HP; 8 s of frames let the battle end and return to the world.
        CollisionScript.start = 1;
        CollisionScript.staticCurrentScene = "World 1.2";
        DialogueTrigger.npcHIT = "NPC";
        DialogueTrigger.enemyName = "Boar";
        Typer.isCorrect = 1;
        Unit.boarCurrentHP = 10;
        UnityEngine.SceneManagement.SceneManager.LoadScene("BattleScene");
        Host.Run(8);
        Assert.Equal("World 1.2", ActiveScene);
        // The saved position (5, 6) is restored, and the boar whose EnemyInfo id matches the
        // battle id boar-1 is inactive.
        Assert.Equal(Vector3Of(5, 6), player.transform.position);
        Assert.False(boar.activeSelf);
    }

    static Vector3 Vector3Of(float x, float y) => new Vector3(x, y, 0);
}
