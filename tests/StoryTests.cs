/*
 * Loads story and menu scenes, wires each component's fields from the Load callback, then drives
 * clicks and simulated time and checks texts, active objects and the active scene. Scene changes
 * are asserted only after Host.Frame. The two dialogue tests first check that the scene is
 * unchanged one frame before the click that should load the next one.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Storyboards, backdrops, slide panels and scene buttons.</summary>
public class StoryTests : GameTest
{
    /// <summary>
    /// Filled by the Load callbacks of the two dialogue tests and read afterwards to see which line
    /// is shown.
    /// </summary>
    TextMeshProUGUI head, line;

    [Fact]
    public void TheIntroStoryboardStepsBothWaysThenLoadsTheFirstWorld()
    {
        // Declared outside the callback so the component made inside Load can be driven once the
        // scene is up.
        ChangeDL story = null;
        Load("Storyboard 1", () =>
        {
            story = Make<ChangeDL>("Story");
            story.dialogueHeadText = head = Make<TextMeshProUGUI>("Head");
            story.dialogueText = line = Make<TextMeshProUGUI>("Line");
        });
        Assert.Equal("Narrator", head.text);
        Assert.Equal("Here is the story begins of the adventure of our Hero.", line.text);
        // Going back from the first line keeps the first line rather than wrapping around.
        story.PreviousDialogueOnClick();
        Assert.StartsWith("Here is the story", line.text);
        story.ChangeDialogueOnClick();
        Assert.StartsWith("There was once a peaceful Kingdom", line.text);
        story.PreviousDialogueOnClick();
        Assert.StartsWith("Here is the story", line.text);
        // From the first line, 33 clicks land on the last line, so the storyboard has 34 lines;
        // the next click blanks the header before the scene changes.
        for (int i = 0; i < 33; i++) story.ChangeDialogueOnClick();
        Assert.Equal("and now Mumei is prepared for an adventure to get the treasure", line.text);
        story.ChangeDialogueOnClick();
        Assert.Equal(" ", head.text);
        // After this frame the scene still reads Storyboard 1; only a further click loads build
        // index 5.
        Host.Frame();
        Assert.Equal("Storyboard 1", ActiveScene);
        story.ChangeDialogueOnClick();
        Host.Frame();
        Assert.Equal(5, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheEndingTellsElevenLinesThenReturnsToTheMenu()
    {
        ChangeDialogue story = null;
        Load("EndingScene", () =>
        {
            story = Make<ChangeDialogue>("Story");
            story.dialogueHeadText = head = Make<TextMeshProUGUI>("Head");
            story.dialogueText = line = Make<TextMeshProUGUI>("Line");
        });
        Assert.StartsWith("And so, Mumei", line.text);
        // Ten clicks from the first line reach the eleventh and last; the eleventh click then
        // loads the menu on the next frame.
        for (int i = 0; i < 10; i++) story.ChangeDialogueOnClick();
        Assert.StartsWith("And so ends the story", line.text);
        Host.Frame();
        Assert.Equal("EndingScene", ActiveScene);
        story.ChangeDialogueOnClick();
        Host.Frame();
        Assert.Equal("MainMenueScene", ActiveScene);
    }

    [Fact]
    public void TheBackdropChangesEveryOneAndAHalfSeconds()
    {
        GameObject[] e = new GameObject[2], f = new GameObject[3];
        Load("MainMenueScene", () =>
        {
            ChangeBackground backdrop = Make<ChangeBackground>("Backdrop");
            backdrop.e1 = e[0] = Make("e1");
            backdrop.e2 = e[1] = Make("e2");
            backdrop.f1 = f[0] = Make("f1");
            backdrop.f2 = f[1] = Make("f2");
            backdrop.f3 = f[2] = Make("f3");
        });
        // Names of the active backdrop objects in a fixed order, so each state compares as one
        // string.
        string Shown() => string.Join(",", new[] { e[0], e[1], f[0], f[1], f[2] }.Where(g => g.activeSelf).Select(g => g.name));
        // Nothing changes during the first second. The frame that reaches 1.5 s shows e1,f1,f2.
        // After that, every 1.5 s e1 and e2 alternate while a single f steps through f2, f3, f1.
        Host.Run(1f, 0.5f);
        Assert.Equal("e1,e2,f1,f2,f3", Shown());
        Host.Frame(0.5f);
        Assert.Equal("e1,f1,f2", Shown());
        Host.Run(1.5f, 0.5f);
        Assert.Equal("e2,f2", Shown());
        Host.Run(1.5f, 0.5f);
        Assert.Equal("e1,f3", Shown());
        Host.Run(1.5f, 0.5f);
        Assert.Equal("e2,f1", Shown());
    }

    [Fact]
    public void SlidePanelsShowOneElementAndStopAtTheLast()
    {
        GameObject[] slides = { null, null, null };
        ChangeBG panels = null;
        Load("Parchment", () =>
        {
            for (int i = 0; i < 3; i++) slides[i] = Make("Slide" + i);
            panels = Make<ChangeBG>("Panels");
            panels.eObjects = slides;
        });
        bool[] Active() => System.Array.ConvertAll(slides, s => s.activeSelf);
        Assert.Equal(new[] { true, false, false }, Active());
        panels.OnPreviousButtonClick();
        Assert.Equal(new[] { true, false, false }, Active());
        panels.OnNextButtonClick();
        // Three Next clicks from the first of three slides stop on the last one instead of
        // wrapping.
        panels.OnNextButtonClick();
        panels.OnNextButtonClick();
        Assert.Equal(new[] { false, false, true }, Active());
        panels.OnPreviousButtonClick();
        Assert.Equal(new[] { false, true, false }, Active());
        panels.OnNextButtonClick();
        Assert.Equal(new[] { false, false, true }, Active());
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        WorldButtons buttons = null;
        SceneLoader loader = null;
        Battle battle = null;
        Load("Map", () =>
        {
            buttons = Make<WorldButtons>("Buttons");
            loader = Make<SceneLoader>("Loader");
            // Set inside the callback, but the loader built here is replaced when Map is reloaded
            // below.
            loader.sceneNum = 7;
        });
        buttons.World3Map3OnClick();
        Host.Frame();
        Assert.Equal("World 3.3", ActiveScene);

        // A fresh Map gives a new loader whose sceneNum is set after loading, before GoNextScene
        // runs.
        Load("Map", () => loader = Make<SceneLoader>("Loader"));
        loader.sceneNum = 7;
        loader.GoNextScene();
        Host.Frame();
        Assert.Equal(7, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        // The enemy name is static and must be set before the battle scene loads; DragNDropRandom
        // then leads to build index 1 on the next frame.
        DialogueTrigger.enemyName = "Boar";
        Load("BattleScene", () => battle = BuildBattle());
        battle.system.DragNDropRandom();
        Host.Frame();
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
