/*
 * Tests the twelve quiz components of the Typer scene, plus the Dryrun quiz and the standalone
 * quiz timer, by loading a scene, typing keys through Host and reading Text fields, static flags
 * and the active scene. Much of the state is static and carries over between loads within a test.
 * DialogueTrigger.npcHIT picks which NPC the visit belongs to, BattleSystem.playerSkippedTurn and
 * the isCorrect fields report the outcome, and each quiz's question index is set by reflection to
 * start at a chosen question. Fields and methods are reached by name because every quiz is held
 * through one MonoBehaviour field.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The coding quizzes of the "Typer" scene.</summary>
public class TyperTests : GameTest
{
    /// <summary>
    /// The quiz component under test, chosen by LoadTyper or LoadDryrun.
    /// </summary>
    MonoBehaviour typer;

    Text Out(string field) => (Text)Get(typer, field);

    /// <summary>
    /// isCorrect is read from the type, not the instance, because it is static; these tests expect
    /// 1 after an accepted answer and 0 after a refused one.
    /// </summary>
    int IsCorrect => (int)Get(typer.GetType(), "isCorrect");

    Skip skip;

    /// <summary>The Typer scene with every quiz, as Skip finds them, each quiz with its own texts.</summary>
    void LoadTyper(Type type, string npc)
    {
        // Set before loading so the quizzes see the visiting NPC when the scene starts; a name no
        // quiz expects leaves the prompt empty until a skip.
        DialogueTrigger.npcHIT = npc;
        // Cleared so that any later check of the flag reflects this visit only.
        BattleSystem.playerSkippedTurn = false;
        Load("Typer", () =>
        {
            GameObject typers = Make("Typer"), ifObject = Make("TyperIf"), elseIfObject = Make("TyperElseIf"), loopObject = Make("TyperLoop");
            foreach (Type t in new[] { typeof(Typer), typeof(TyperIntegers), typeof(TyperDouble), typeof(TyperBoss), typeof(TyperIf), typeof(TyperElseIf),
                typeof(TyperIfElseIf), typeof(TyperCondiBoss), typeof(TyperLoop), typeof(TyperWhileLoop), typeof(TyperDoWhileLoop), typeof(LoopingBossTyper) })
            {
                // TyperIf, TyperElseIf and TyperLoop each get their own object; the other nine
                // share the Typer object.
                var quiz = (MonoBehaviour)(t == typeof(TyperIf) ? ifObject : t == typeof(TyperElseIf) ? elseIfObject : t == typeof(TyperLoop) ? loopObject : typers).AddComponent(t);
                // Only fields the type declares are filled, each with a new Text, so no two
                // quizzes write into the same output.
                foreach (string field in new[] { "playerInputOutput", "displayMistakesOutput", "syntaxToTypeOutput", "sample", "timerText" })
                    if (t.GetField(field) != null) Set(quiz, field, Text(field));
                if (t == type) typer = quiz;
            }
            // Cross links between the separate objects; the Skip button gets all four so it can
            // reach whichever quiz belongs to the NPC.
            elseIfObject.GetComponent<TyperElseIf>().typerIfObject = ifObject;
            typers.GetComponent<TyperIfElseIf>().typerElseIfObject = elseIfObject;
            typers.GetComponent<TyperWhileLoop>().typerLoopGo = loopObject;
            skip = Make<Skip>("SkipButton");
            skip.typerGameObject = typers;
            skip.typerElseIfGameObject = elseIfObject;
            skip.TyperLoopGameObject = loopObject;
            skip.typerIfGameObject = ifObject;
        });
    }

    void LoadDryrun()
    {
        Load("Dryrun", () =>
        {
            typer = Make<TyperDryrun>("TyperDryrun");
            // Dryrun has no timerText, so only four outputs are wired.
            foreach (string field in new[] { "playerInputOutput", "displayMistakesOutput", "syntaxToTypeOutput", "sample" })
                Set(typer, field, Text(field));
        });
    }

    /// <summary>Types an answer as a player does; "\n" is typed with Shift+Enter.</summary>
    static void Answer(string text, bool submit = true)
    {
        // A text with one newline, such as ab, newline, c, becomes two typed lines joined by
        // Shift+Return.
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            Host.Type(lines[i]);
            if (i < lines.Length - 1)
            {
                // Shift stays held through the frame so the quiz sees it together with Return, and
                // it is released only afterwards.
                Host.Hold(KeyCode.LeftShift);
                Host.Press(KeyCode.Return);
                Host.Frame();
                Host.Release(KeyCode.LeftShift);
            }
        }
        // With submit false the text is left unsent, but a frame still runs so the typed keys are
        // taken in.
        if (submit) Host.Press(KeyCode.Return);
        Host.Frame();
    }

    [Theory]
    [InlineData(typeof(Typer), "NPC", "BattleScene", "System.out.println(\"FIREBALL\");")]
    [InlineData(typeof(TyperIntegers), "NPC (1)", "BattleScene2", "int z = x + y;")]
    [InlineData(typeof(TyperDouble), "NPC (2)", "BattleScene3", "double dmg = fire * crit;")]
    [InlineData(typeof(TyperBoss), "OgreBoss", "BattleSceneBoss1", "System.out.println(\"Hello, \" + name + \"!\")")]
    [InlineData(typeof(TyperIf), "Miner1", "BattleScene4", "same equal number")]
    [InlineData(typeof(TyperElseIf), "Miner2", "BattleScene5", "score > passingScore\nStill proud of you")]
    [InlineData(typeof(TyperIfElseIf), "Miner3", "BattleScene6", "A > 10, This number is higher than 10, else")]
    [InlineData(typeof(TyperCondiBoss), "GoblinKingBoss", "BattleSceneBoss2", "Positive\nNot Positive")]
    [InlineData(typeof(TyperLoop), "Cult1", "BattleScene7", "for (int i = 0; i < 5; i++)")]
    [InlineData(typeof(TyperWhileLoop), "Cult2", "BattleScene8", "while (y > 0) CHARGE y--;")]
    [InlineData(typeof(TyperDoWhileLoop), "Cult3", "BattleScene9", "do FIREBALL while (count <= 5);")]
    [InlineData(typeof(LoopingBossTyper), "NecroBoss", "BattleSceneBoss3", "i <= 5; i++")]
    public void ACorrectAnswerWinsTheTurnInItsBattleScene(Type type, string npc, string battleScene, string answer)
    {
        // A visit from an unexpected NPC shows no prompt; the matching NPC then gets a real
        // question.
        LoadTyper(type, "Someone else");
        Assert.Equal("", Out("syntaxToTypeOutput").text);

        LoadTyper(type, npc);
        Assert.NotEqual("", Out("syntaxToTypeOutput").text);
        Assert.NotEqual("Unknown question.", Out("syntaxToTypeOutput").text);
        // A stray x is typed and erased with Backspace before a bare Return submits, so correcting
        // a mistake still leads to an accepted answer.
        Answer(answer + "x", false);
        Host.Press(KeyCode.Backspace);
        Host.Frame();
        Answer("");
        // A win sets isCorrect to 1 and loads the battle scene paired with that NPC.
        Assert.Equal(1, IsCorrect);
        Assert.Equal(battleScene, ActiveScene);
    }

    [Theory]
    [InlineData(typeof(Typer), "Keep trying!")]
    [InlineData(typeof(TyperIntegers), "int z = x <color=#FF0000>-</color> y;", "int z = x - y;")]
    [InlineData(typeof(TyperDouble), "<color=#FF0000>q</color>")]
    [InlineData(typeof(TyperBoss), "<color=#FF0000>q</color>")]
    [InlineData(typeof(TyperIf), "<color=#FF0000>q</color>")]
    [InlineData(typeof(TyperElseIf), "Incorrect input. Try again:\n<color=#FF0000>qq</color>")]
    [InlineData(typeof(TyperIfElseIf), "Incorrect input. You typed:\nqq")]
    [InlineData(typeof(TyperCondiBoss), "<color=#FF0000>q</color>")]
    [InlineData(typeof(TyperLoop), "Keep trying!")]
    [InlineData(typeof(TyperWhileLoop), "<color=#FF0000>q</color>")]
    [InlineData(typeof(TyperDoWhileLoop), "<color=#FF0000>q</color>")]
    [InlineData(typeof(LoopingBossTyper), "<color=#FF0000>q</color>")]
    public void AWrongAnswerIsMarkedAndKeepsTheQuiz(Type type, string marking, string answer = "qq")
    {
        LoadTyper(type, "Someone else");
        // Most quizzes mark the wrong characters in red in sample; TyperIntegers gets a near
        // answer, so only the differing minus is marked.
        Answer(answer);
        Assert.Contains(marking, Out("sample").text);
        // A refused answer keeps isCorrect at 0 and leaves the player in the Typer scene.
        Assert.Equal(0, IsCorrect);
        Assert.Equal("Typer", ActiveScene);
    }

    [Theory]
    [InlineData(typeof(TyperIntegers))]
    [InlineData(typeof(TyperDouble))]
    [InlineData(typeof(TyperBoss))]
    [InlineData(typeof(TyperIf))]
    [InlineData(typeof(TyperElseIf))]
    [InlineData(typeof(TyperIfElseIf))]
    [InlineData(typeof(TyperCondiBoss))]
    [InlineData(typeof(TyperLoop))]
    [InlineData(typeof(TyperWhileLoop))]
    [InlineData(typeof(TyperDoWhileLoop))]
    [InlineData(typeof(LoopingBossTyper))]
    public void ShiftEnterTypesANewlineAndBackspaceTakesOneBack(Type type)
    {
        // Backspace after ab, newline, c removes only the c, keeping the newline typed by
        // Shift+Return.
        LoadTyper(type, "Someone else");
        Answer("ab\nc", false);
        Host.Press(KeyCode.Backspace);
        Host.Frame();
        Assert.Equal("ab\n", Out("playerInputOutput").text);
    }

    [Fact]
    public void TyperSubmitsOnShiftEnterToo()
    {
        // In Typer, Shift+Return submits instead of adding a newline, so the answer a is judged
        // and stays shown.
        LoadTyper(typeof(Typer), "Someone else");
        Answer("a", false);
        Host.Hold(KeyCode.LeftShift);
        Host.Press(KeyCode.Return);
        Host.Frame();
        Assert.Equal("Keep trying!", Out("sample").text);
        Assert.Equal("a", Out("playerInputOutput").text);
    }

    [Theory]
    [InlineData(typeof(TyperIntegers), "NPC (1)", "BattleScene2")]
    [InlineData(typeof(TyperDouble), "NPC (2)", "BattleScene3")]
    [InlineData(typeof(TyperBoss), "OgreBoss", "BattleSceneBoss1")]
    [InlineData(typeof(TyperIf), "Miner1", "BattleScene4")]
    [InlineData(typeof(TyperElseIf), "Miner2", "BattleScene5")]
    [InlineData(typeof(TyperIfElseIf), "Miner3", "BattleScene6")]
    [InlineData(typeof(TyperCondiBoss), "GoblinKingBoss", "BattleSceneBoss2")]
    [InlineData(typeof(TyperLoop), "Cult1", "BattleScene7")]
    [InlineData(typeof(TyperWhileLoop), "Cult2", "BattleScene8")]
    [InlineData(typeof(TyperDoWhileLoop), "Cult3", "BattleScene9")]
    [InlineData(typeof(LoopingBossTyper), "NecroBoss", "BattleSceneBoss3")]
    public void ASkipGivesTheEnemyTheTurnAndTwoAreAllowedAcrossVisits(Type type, string npc, string battleScene)
    {
        LoadTyper(type, "Someone else");
        // Skipping during an unexpected NPC's visit shows a question but neither flags a skipped
        // turn nor leaves the scene.
        Skip();
        Assert.NotEqual("", Out("syntaxToTypeOutput").text);
        Assert.False(BattleSystem.playerSkippedTurn);

        LoadTyper(type, npc);
        string second = Out("syntaxToTypeOutput").text;
        // The skip from the first visit still counts after reloading, so only one of the two
        // remains.
        Assert.Equal("Remaining skips: 1", Out("displayMistakesOutput").text);
        Skip();
        // A skip during the matching NPC's visit hands the turn to the enemy and returns to that
        // NPC's battle.
        Assert.True(BattleSystem.playerSkippedTurn);
        Assert.Equal(battleScene, ActiveScene);

        LoadTyper(type, npc);
        // The question has moved on past the skipped one, and a third skip is refused without
        // leaving the scene.
        Assert.NotEqual(second, Out("syntaxToTypeOutput").text);
        Skip();
        Assert.Equal("No more skips remaining!", Out("displayMistakesOutput").text);
        Assert.False(BattleSystem.playerSkippedTurn);
        Assert.Equal("Typer", ActiveScene);
    }

    static void AtQuestion(Type type, int index)
    {
        // Sets the one non-public static field whose name ends in QuestionIndex; Single throws if
        // a type has none or several, and the value persists into the next load.
        type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Single(f => f.Name.EndsWith("QuestionIndex")).SetValue(null, index);
    }

    [Theory]
    [InlineData(typeof(Typer), "NPC", "BattleScene", "person1 person2")]
    [InlineData(typeof(TyperIntegers), "NPC (1)", "BattleScene2", "5")]
    [InlineData(typeof(TyperDouble), "NPC (2)", "BattleScene3", "double OverAllPoints BossHealth BossMana")]
    [InlineData(typeof(TyperBoss), "OgreBoss", "BattleSceneBoss1", "double area = pi * radius * radius;\nSystem.out.println(area);")]
    [InlineData(typeof(TyperIf), "Miner1", "BattleScene4", "Failed")]
    [InlineData(typeof(TyperIfElseIf), "Miner3", "BattleScene6", "Miles >= Reach")]
    [InlineData(typeof(TyperLoop), "Cult1", "BattleScene7", "HEAL 50")]
    [InlineData(typeof(TyperWhileLoop), "Cult2", "BattleScene8", "while (LargeAmount >= NewCounter)")]
    [InlineData(typeof(LoopingBossTyper), "NecroBoss", "BattleSceneBoss3", "j <= 3")]
    public void TheLastQuestionWinsTheTurnAndTheQuizGoesOn(Type type, string npc, string battleScene, string answer)
    {
        // Index 4 is the last question for these quizzes; winning it still returns to the battle,
        // and the next visit still gets a known question.
        AtQuestion(type, 4);
        LoadTyper(type, npc);
        Answer(answer);
        Assert.Equal(1, IsCorrect);
        Assert.Equal(battleScene, ActiveScene);

        LoadTyper(type, npc);
        Assert.NotEqual("Unknown question.", Out("syntaxToTypeOutput").text);
        Answer("qq");
        Assert.Equal(0, IsCorrect);
    }

    [Fact]
    public void AfterAllDoWhileQuestionsAnAnswerStillReturnsToTheBattle()
    {
        // Index 5 lies past the do-while questions, yet the answer done is still taken and leads
        // back to BattleScene9.
        AtQuestion(typeof(TyperDoWhileLoop), 5);
        LoadTyper(typeof(TyperDoWhileLoop), "Cult3");
        Answer("done");
        Assert.Equal(1, TyperDoWhileLoop.isCorrect);
        Assert.Equal("BattleScene9", ActiveScene);
    }

    [Theory]
    [InlineData(typeof(Typer), 3, "The Big Printer does not have any ink left", "Big Printer")]
    [InlineData(typeof(TyperElseIf), 4, "Too much People", "It's good to go")]
    [InlineData(typeof(TyperIfElseIf), 3, "Very low number", "this is the exact number")]
    [InlineData(typeof(TyperWhileLoop), 3, "while (AmountNum <= Newcounter)", "while (AmountNum <= counter)")]
    [InlineData(typeof(TyperDoWhileLoop), 0, "do \"FIREBALL\" while (count <= 5);", "do FIREBALL while (count < 5);")]
    [InlineData(typeof(LoopingBossTyper), 0, "i <= 5; i++", "i < 5; i++")]
    [InlineData(typeof(LoopingBossTyper), 1, "Counting: 1\nCounting: 2\nCounting: 3", "Counting: 1")]
    [InlineData(typeof(LoopingBossTyper), 3, "Number: 1\nNumber: 2", "Number: 1\nNumber: 2\nNumber: 3\nNumber: 4\nNumber: 5")]
    public void TheRightAnswerIsTakenAndAWrongOneRefused(Type type, int question, string right, string wrong)
    {
        // The index is set before each load so the wrong and the right answer face the same
        // question; for LoopingBossTyper question 3, a longer run of lines than asked is refused.
        AtQuestion(type, question);
        LoadTyper(type, "Someone else");
        Answer(wrong);
        Assert.Equal(0, IsCorrect);

        AtQuestion(type, question);
        LoadTyper(type, "Someone else");
        Answer(right);
        Assert.Equal(1, IsCorrect);
    }

    void Skip()
    {
        // Invoked by name because typer is held as a MonoBehaviour; the frame lets any scene
        // change take effect.
        typer.GetType().GetMethod("OnSkipButtonClick").Invoke(typer, null);
        Host.Frame();
    }

    [Theory]
    [InlineData(typeof(Typer), "NPC", "BattleScene")]
    [InlineData(typeof(TyperBoss), "OgreBoss", "BattleSceneBoss1")]
    [InlineData(typeof(TyperDouble), "NPC (2)", "BattleScene3")]
    public void RunningOutOfTimeSkipsTheTurn(Type type, string npc, string battleScene)
    {
        LoadTyper(type, npc);
        // The countdown starts at 90 s. At 89 s the player is still here; passing 90 s shows
        // Time's up!, flags a skipped turn and loads the battle.
        Assert.Equal("Time Left: 90s", Out("timerText").text);
        Host.Run(89, 0.5f);
        Assert.Equal("Typer", ActiveScene);
        Host.Run(1.5f, 0.5f);
        Assert.Equal("Time's up!", Out("timerText").text);
        Assert.True(BattleSystem.playerSkippedTurn);
        Assert.Equal(battleScene, ActiveScene);
    }

    [Theory]
    [InlineData(typeof(Typer))]
    [InlineData(typeof(TyperDouble))]
    [InlineData(typeof(TyperBoss))]
    public void ANewQuestionRestartsTheCountdown(Type type)
    {
        LoadTyper(type, "Someone else");
        Skip();
        // Without a restart, 30 s plus 61 s would pass the 90 s limit. Reading 29 s left shows the
        // second skip restarted the count at 90, and the prompt and skip text stay unchanged.
        Host.Run(30, 0.5f);
        Skip();
        string prompt = Out("syntaxToTypeOutput").text, skips = Out("displayMistakesOutput").text;
        Host.Run(61, 0.5f);
        Assert.Equal("Time Left: 29s", Out("timerText").text);
        Assert.Equal(prompt, Out("syntaxToTypeOutput").text);
        Assert.Equal(skips, Out("displayMistakesOutput").text);
    }

    [Fact]
    public void DryrunMarksTheAnswerAfterBackspaceAndEnter()
    {
        LoadDryrun();
        Assert.StartsWith("Complete the Java code", Out("syntaxToTypeOutput").text);
        // A correct answer, entered after erasing the stray x, is shown in sample without colour
        // markup.
        Answer("System.out.println(greeting + \", \" + name + \"!\");x", false);
        Host.Press(KeyCode.Backspace);
        Host.Frame();
        Answer("");
        Assert.Equal("System.out.println(greeting + \", \" + name + \"!\");", Out("sample").text);

        LoadDryrun();
        Answer("Sys");
        // Each wrong character is wrapped in its own red colour tag, so Sys gives three tags.
        Assert.Equal("<color=#FF0000>S</color><color=#FF0000>y</color><color=#FF0000>s</color>", Out("sample").text);
    }

    [Fact]
    public void SkipButtonSendsTheClickToTheTyperOfTheNpc()
    {
        LoadTyper(typeof(TyperIf), "Miner1");
        // The NPC is changed after loading, so the Skip button finds no quiz for it; it logs to
        // standard error and spends no skip.
        DialogueTrigger.npcHIT = "Stranger";
        var log = new System.IO.StringWriter();
        Console.SetError(log);
        skip.SkipUniversalOnClick();
        // Standard error is put back on a new auto-flushing writer so that later output does not
        // go into the StringWriter.
        Console.SetError(new System.IO.StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.Contains("Unhandled NPC: Stranger", log.ToString());
        Assert.Equal("Remaining skips: 2", Out("displayMistakesOutput").text);

        // With Miner1 the click reaches TyperIf, which skips the turn and loads BattleScene4.
        DialogueTrigger.npcHIT = "Miner1";
        skip.SkipUniversalOnClick();
        Host.Frame();
        Assert.True(BattleSystem.playerSkippedTurn);
        Assert.Equal("BattleScene4", ActiveScene);
    }

    [Fact]
    public void QuizTimerCountsDownThenReturnsToTheBattle()
    {
        Text timer = null;
        // Only TimerScript is added, so the countdown is tested on its own.
        Load("Typer", () => Make<TimerScript>("Timer").timerText = timer = Text("TimerText"));
        Assert.Equal("Time Left: 90s", timer.text);
        Host.Run(60, 0.5f);
        Assert.Equal("Time Left: 30s", timer.text);
        // An isCorrect value set mid-count is reset to 0 when time runs out, and BattleScene is
        // loaded.
        TimerScript.isCorrect = 1;
        Host.Run(30, 0.5f);
        Assert.Equal("Time's up!", timer.text);
        Assert.Equal(0, TimerScript.isCorrect);
        Assert.Equal("BattleScene", ActiveScene);
    }
}
