using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheSceneIsBuiltAndABallLandsInAHole()
    {
        var layout = Scene.LoadCards(System.IO.Path.Combine(System.AppContext.BaseDirectory, "CardLayouts.txt"));
        int number = layout[0].R0[0];
        var shown = new Launch().Run("click AcceptPolicy\nclick Play\nclick InsertCreditCmd\nclick StartGameCmd\nclick ContinueGameCmd\nhold 1\nland " + number + "\nshow\n");
        var card1 = Launch.LastShow(shown).Split('\n').SkipWhile(l => !l.Contains("Card 1 (")).Skip(1).First();
        Assert.StartsWith((number.ToString().PadLeft(2) + "+").Trim(), card1.Trim());
        Assert.Contains("[ContinueGameCmd]", shown);
    }
}
