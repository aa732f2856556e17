/*
 * Runs Program.Main against four scripted console answers, captures everything it prints and
 * checks the opening dialogue, a refused answer, the won battle and the closing lesson line.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheExamplePlaysTheOpeningThroughTheGame()
    {
        // The question index is static, so it is reset first so that the scripted answers line up
        // with the first question.
        Typer.resetCurrentQuestionIndex();
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetIn(new StringReader("System.out.println(\"FIREBALL\");\nwrong\nbroccoli\nSystem.out.println(greetings + \" my name is \" + name);\n"));
        Console.SetOut(output);
        try { Program.Main(); }
        finally { Console.SetOut(console); }
        string shown = output.ToString();
        Assert.Contains("Continue available: ", shown);
        Assert.Contains("Guard: Halt, young wizard!", shown);
        Assert.Contains("An enemy Boar approaches...", shown);
        Assert.Contains("Keep trying!", shown);
        Assert.Contains("player HP bar 160, enemy HP bar 0", shown);
        Assert.Contains("You won the battle!", shown);
        Assert.EndsWith("Strings: A String holds text between double quotes." + Environment.NewLine, shown);
    }
}
