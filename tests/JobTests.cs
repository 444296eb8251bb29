/*
 * Drives the game end to end through a text command script. Each test creates a Launch, sends
 * newline-separated commands such as click, hold, land, wait, toggle, slide and tilt through Do,
 * and checks the text it returns or the preferences file it saved. Small helpers build the command
 * strings for inserting credits, starting a game and playing balls into chosen holes. Value, Card,
 * Mark, Cards and NewPrefs come from Launch through the static import. Persistence tests finish
 * one Launch, keep its Prefs path and open a second Launch on it. The second class builds the
 * scene in the test process so it can drive the store with paid answers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Launch;

/// <summary>
/// Each job as a player does it: a fresh launch of the start in its own process, the player's commands,
/// and what the game then shows or saves.
/// </summary>
public class JobTests
{
    /// <summary>
    /// A launch without a saved policy flag opens AppPolicy first, so nearly every script starts
    /// with this click before it can reach the menu.
    /// </summary>
    const string Accept = "click AcceptPolicy";
    /// <summary>
    /// These are card 1's first row of numbers as Launch exposes them; landing all five makes a
    /// full row, which the game-over test expects to pay 100.
    /// </summary>
    static readonly int[] Row0 = Cards[0].R0;

    /// <summary>
    /// Produces one click per credit, joined by newlines; Insert(0) is an empty string, so Start(0)
    /// would send a blank line between Play and StartGameCmd.
    /// </summary>
    static string Insert(int credits) => string.Join("\n", Enumerable.Repeat("click InsertCreditCmd", credits));
    /// <summary>
    /// For example, Start(3) gives five lines: click Play, three InsertCreditCmd clicks, then click
    /// StartGameCmd.
    /// </summary>
    static string Start(int credits) => "click Play\n" + Insert(credits) + "\nclick StartGameCmd";
    /// <summary>
    /// Each hole becomes three commands: ContinueGameCmd readies the next ball, hold 1 charges and
    /// shoots it, and land puts it in that hole. Balls(7, 12) therefore gives six lines, and
    /// ContinueGameCmd is needed each time because a landing leaves the result screen up.
    /// </summary>
    static string Balls(params int[] holes) => string.Join("\n", holes.Select(h => "click ContinueGameCmd\nhold 1\nland " + h));
    /// <summary>
    /// Each line is trimmed so that exact-match checks such as "[StartGameCmd] (can't tap)" ignore
    /// indentation in the shown text.
    /// </summary>
    static string[] Lines(string shown) => shown.Split('\n').Select(l => l.Trim()).ToArray();
    /// <summary>
    /// Prefs lines are tab-separated as type, key, value, as the hand-written file in the credits
    /// test shows. Single throws if the key is missing or repeated, so an unsaved key fails the
    /// test.
    /// </summary>
    static string Saved(Launch game, string key) =>
        File.ReadAllLines(game.Prefs).Select(l => l.Split('\t')).Single(p => p[1] == key)[2];

    [Fact]
    public void FirstLaunchAsksForThePolicyAndTheNextKeepsTheBalance()
    {
        // Declared outside the using block so the path outlives the first launch's disposal.
        string prefs;
        using (var first = new Launch())
        {
            Assert.Equal("AppPolicy", Value(first.Show(), "open"));
            // Until the policy is accepted, the menu's Play button does not respond.
            Assert.Contains("Play is hidden.", first.Do("click Play"));
            var shown = first.Do(Accept + "\nshow");
            Assert.EndsWith("MainMenu", Value(shown, "open"));
            Assert.Equal("Alice", Value(shown, "PlayerName"));
            Assert.Equal("300", Value(shown, "PlayerCredits"));
            // The ad adds 30 credits before quit, so 330 on the second launch shows the balance
            // was written before exit.
            first.Do("click WatchAdForCredits\nquit");
            prefs = first.Prefs;
        }
        using var second = new Launch(prefs: prefs);
        var again = second.Show();
        // With the policy already saved, the second launch passes through Loading straight to
        // MainMenu instead of AppPolicy.
        Assert.Equal("Loading, MainMenu", Value(again, "open"));
        Assert.Equal("330", Value(again, "PlayerCredits"));
    }

    [Fact]
    public void WithoutAnAccountThePlayerIsPlayerAndPlayGamesIsOff()
    {
        // player: null starts the game with no signed-in account, so the name falls back to
        // "Player".
        using var game = new Launch(player: null);
        var shown = game.Do(Accept + "\nclick Settings\nshow");
        Assert.Equal("Player", Value(shown, "PlayerName"));
        // All four Play Games buttons must be listed but not tappable.
        foreach (var button in new[] { "CmdAchieve", "CmdLeaderboardPayout", "CmdLeaderboardCredits", "CmdLeaderboardGamesPlayed" })
            Assert.Contains("[" + button + "] (can't tap)", Lines(shown));
        Assert.Contains("CmdAchieve can't be tapped now.", game.Do("click CmdAchieve"));
    }

    [Fact]
    public void CreditsLightCardsThenDiagonalsThenTheMagicNumber()
    {
        using var game = new Launch();
        var shown = game.Do(Accept + "\nclick Play\nshow");
        // With no credits inserted, StartGameCmd is listed but cannot be tapped.
        Assert.Contains("[StartGameCmd] (can't tap)", Lines(shown));
        shown = game.Do(Insert(1) + "\nshow");
        Assert.Contains("[StartGameCmd]", Lines(shown));
        // One credit lights only card 1.
        Assert.Contains("(Card Lit)", Card(shown, "Card 1")[0]);
        Assert.Contains("(Card Unlit)", Card(shown, "Card 2")[0]);
        // Seven credits in all light all six cards, and diagonals are active on card 3 but not yet
        // on card 4.
        shown = game.Do(Insert(6) + "\nshow");
        Assert.All(Enumerable.Range(1, 6), n => Assert.Contains("(Card Lit)", Card(shown, "Card " + n)[0]));
        Assert.Contains("diagonals Active", Card(shown, "Card 3")[0]);
        Assert.Contains("diagonals Inactive", Card(shown, "Card 4")[0]);
        // At ten credits every card also has its magic number, and the next insert click is
        // refused, so ten is the cap.
        shown = game.Do(Insert(3) + "\nshow");
        Assert.All(Enumerable.Range(1, 6), n => Assert.Contains("magic number Active, diagonals Active", Card(shown, "Card " + n)[0]));
        Assert.Equal("10", Value(shown, "CreditsInserted"));
        Assert.Contains("InsertCreditCmd can't be tapped now.", game.Do("click InsertCreditCmd"));
        Assert.EndsWith("MainMenu", Value(game.Do("click CancelGameCmd\nshow"), "open"));
        // After a cancel, InsertMaxCmd followed by a seven-second wait reaches the same ten
        // credits.
        shown = game.Do("click Play\nclick InsertMaxCmd\nwait 7\nshow");
        Assert.Equal("10", Value(shown, "CreditsInserted"));
        Assert.Contains("[StartGameCmd]", Lines(shown));

        // A hand-written prefs file with the policy accepted and only 4 credits, one fewer than...
        // rather, fewer than the ten that InsertMaxCmd fills.
        string fewerThanTen = NewPrefs();
        File.WriteAllLines(fewerThanTen, new[] { "i\tPOLICY_ACCEPTED\t1", "i\tPLAYER_CREDITS\t4" });
        using var shortOfCredits = new Launch(prefs: fewerThanTen);
        var tried = shortOfCredits.Do("click Play\nclick InsertCreditCmd\nclick InsertMaxCmd\nwait 7\nshow");
        Assert.Contains("InsertCreditCmd can't be tapped now.", tried);
        Assert.Contains("InsertMaxCmd can't be tapped now.", tried);
        // Both insert buttons are refused, so nothing moves: 0 credits inserted and 4 still held.
        Assert.Equal(("0", "4"), (Value(tried, "CreditsInserted"), Value(tried, "PlayerCredits")));
    }

    [Fact]
    public void StartingAGameTakesTheCreditsAndSetsTheFeatures()
    {
        using var game = new Launch();
        // Three credits are taken at start: 300 − 3 = 297, shown in both labels and saved at once.
        var shown = game.Do(Accept + "\n" + Start(3) + "\nshow");
        Assert.Equal("297", Value(shown, "PlayerCredits"));
        Assert.Equal("297", Value(shown, "Credits"));
        Assert.Equal("297", Saved(game, "PLAYER_CREDITS"));
        var super = Value(shown, "SuperLines");
        // SuperLines rolls one of three states; only "Enabled" makes card 1 show super lines
        // Active right at the start.
        Assert.Contains(super, new[] { "Enabled", "Roll-Over Light Enabled", "Inactive" });
        Assert.Equal(super == "Enabled", Card(shown, "Card 1")[0].Contains("super lines Active"));
        Assert.Equal("Inactive", Value(shown, "MagicNumber"));
        // Once a game has started, StartGameCmd no longer responds.
        Assert.Contains("StartGameCmd is hidden.", game.Do("click StartGameCmd"));
        shown = game.Do("click ContinueGameCmd\nshow");
        // An empty "open" value means no panel is shown while the ball waits.
        Assert.Equal("", Value(shown, "open"));
        Assert.Equal("Ready", Value(shown, "ball"));
    }

    [Fact]
    public void HoldingChargesTheLauncherAndLettingGoShootsTheBall()
    {
        using var game = new Launch();
        // Holding outside a game charges nothing.
        Assert.Contains("No power meter is shown.", game.Do(Accept + "\nhold 0.5"));
        var shot = game.Do(Start(1) + "\nclick ContinueGameCmd\nhold 1\nshow");
        // A one-second hold shows 6000 on the meter and puts the ball in play.
        Assert.Contains("The power meter shows 6000.", shot);
        Assert.Equal("InPlay", Value(shot, "ball"));
    }

    [Fact]
    public void ABallInAHoleMarksTheCardsAndShowsTheResult()
    {
        using var game = new Launch();
        // A single ball into Row0[0] must mark that number '+' on all six cards.
        var shown = game.Do(Accept + "\n" + Start(3) + "\n" + Balls(Row0[0]) + "\nshow");
        Assert.All(Enumerable.Range(1, 6), n => Assert.Equal('+', Mark(Card(shown, "Card " + n), Row0[0])));
        Assert.Contains("[ContinueGameCmd]", Lines(shown));
        Assert.Equal("Ready", Value(game.Do("click ContinueGameCmd\nshow"), "ball"));
        // A landing in hole 66 opens no result panel and leaves the next ball Ready at once,
        // unlike the numbered hole above.
        shown = game.Do("hold 1\nland 66\nshow");
        Assert.Equal("", Value(shown, "open"));
        Assert.Equal("Ready", Value(shown, "ball"));
        // After three balls in Row0, card 1 shows those marks as '#' while the fourth row number
        // stays '.'.
        shown = game.Do("hold 1\nland " + Row0[1] + "\n" + Balls(Row0[2]) + "\nshow");
        Assert.All(Row0.Take(3), n => Assert.Equal('#', Mark(Card(shown, "Card 1"), n)));
        Assert.Equal('.', Mark(Card(shown, "Card 1"), Row0[3]));
    }

    [Fact]
    public void ALitRollOverTurnsItsFeatureOnAndAnUnlitOneDoesNot()
    {
        using var game = new Launch();
        game.Do(Accept);
        // Roll-over states are random, so single-credit games repeat until all three outcomes are
        // seen, capped at 100 rounds.
        bool litSuper = false, unlitSuper = false, litCorners = false;
        for (int round = 0; round < 100 && !(litSuper && unlitSuper && litCorners); round++)
        {
            var rolled = game.Do(Start(1) + "\nshow");
            string super = Value(rolled, "SuperLines"), corners = Value(rolled, "Corners");
            // The ball passes the super and corners roll-overs before landing in hole 1, and card
            // 1's header then shows the result.
            var card = Card(game.Do("click ContinueGameCmd\nhold 1\nroll super\nroll corners\nland 1\nshow"), "Card 1")[0];
            // "Enabled" is skipped because that feature is already active before any roll-over.
            if (super != "Enabled")
            {
                Assert.Contains(super == "Inactive" ? "super lines Inactive" : "super lines Active", card);
                litSuper |= super != "Inactive";
                unlitSuper |= super == "Inactive";
            }
            if (corners == "Roll-Over Light Enabled") { Assert.Contains("corners Active", card); litCorners = true; }
            if (corners == "Inactive") Assert.Contains("corners Inactive", card);
            // Four more balls end the game, and ContinueGameCmd then OK return to the menu, where
            // the next round's Start clicks Play.
            game.Do(Balls(2, 3, 4, 5) + "\nclick ContinueGameCmd\nclick OK");
        }
        Assert.True(litSuper && unlitSuper && litCorners);
    }

    [Fact]
    public void TheMagicNumberDoublesAWinningCard()
    {
        using var game = new Launch();
        // InsertMaxCmd plus the wait inserts ten credits, so the magic number is lit on every
        // card.
        var shown = game.Do(Accept + "\nclick Play\nclick InsertMaxCmd\nwait 7\nclick StartGameCmd\nshow");
        // Takes the first run of digits in the MagicNumber label as the number.
        int magic = int.Parse(Regex.Match(Value(shown, "MagicNumber"), @"\d+").Value);
        var rows = Cards[0].GetLayout();
        var at = Cards[0].GetValIndex(magic);
        // at.x is used as the row and at.y as the column. top picks three rows in that column that
        // contain the magic row, e.g. at = (4, 1) gives top = 2, rows 2 to 4. other is the far
        // column, 4 or 0, for two filler balls.
        int top = Math.Clamp(at.x - 1, 0, 2), column = at.y, other = column <= 2 ? 4 : 0;
        shown = game.Do(Balls(rows[top][column], rows[top + 1][column], rows[top + 2][column], rows[1][other], rows[3][other]) + "\nshow");
        Assert.Equal("Active (" + magic + ")", Value(shown, "MagicNumber"));
        // After game over, card 1 pays twice its three-in-a-line value.
        Assert.Equal((2 * Cards[0].Three).ToString(), Value(game.Do("click ContinueGameCmd\nshow"), "Card1Payout"));

        // Nine credits light the magic number on cards 1 to 3 only: a line on card 4 is not doubled.
        shown = game.Do("click OK\n" + Start(9) + "\nshow");
        // With nine credits, card 4 has the magic number off.
        Assert.Contains("magic number Inactive", Card(shown, "Card 4")[0]);
        magic = int.Parse(Regex.Match(Value(shown, "MagicNumber"), @"\d+").Value);
        var card4 = Cards[3].GetLayout();
        // Picks a middle column of card 4 that lacks the magic number; its rows 0 to 2 form the
        // three in a line.
        column = Enumerable.Range(1, 3).First(c => Enumerable.Range(0, 5).All(r => card4[r][c] != magic));
        // The fifth ball comes from card 4's bottom row, outside that column and not the magic
        // number, so the card holds just one line, paid undoubled.
        int last = Enumerable.Range(0, 5).Where(c => c != column).Select(c => card4[4][c]).First(n => n != magic);
        shown = game.Do(Balls(magic, card4[0][column], card4[1][column], card4[2][column], last) + "\nclick ContinueGameCmd\nshow");
        Assert.Equal(Cards[3].Three.ToString(), Value(shown, "Card4Payout"));
    }

    [Fact]
    public void GameOverPaysOutAndSavesAndReportsTheScores()
    {
        using var game = new Launch();
        // Five balls through Row0 complete a row on card 1 and end the game.
        var over = game.Do(Accept + "\n" + Start(3) + "\n" + Balls(Row0) + "\nclick ContinueGameCmd\nshow");
        Assert.Contains("[Play Games] leaderboard LEADERBOARD_PAYOUT_ID_PLACEHOLDER: Alice 100", over);
        Assert.Equal("100", Value(over, "Card1Payout"));
        // TotalPayout must equal the sum of the six card payouts as shown.
        Assert.Equal(Enumerable.Range(1, 6).Sum(n => int.Parse(Value(over, "Card" + n + "Payout"))).ToString(), Value(over, "TotalPayout"));
        var menu = game.Do("click OK\nshow");
        Assert.EndsWith("MainMenu", Value(menu, "open"));
        // 297 after starting plus the 100 payout gives 397 once OK returns to the menu.
        Assert.Equal("397", Value(menu, "PlayerCredits"));
        Assert.Equal("397", Saved(game, "PLAYER_CREDITS"));
        Assert.Equal("100", Saved(game, "PLAYER_HIGHSCORE"));
        Assert.Equal("397", Saved(game, "PLAYER_HIGHSCORE_CREDITS"));
        // This game also stores this achievement key as 1.
        Assert.Equal("1", Saved(game, "EARNED_CgkI7NDO9M4TEAIQBA"));
        Assert.Contains("LEADERBOARD_CREDITS_ID_PLACEHOLDER: Alice 397", game.Do("click Settings\nclick CmdLeaderboardCredits"));
    }

    [Fact]
    public void PauseStopsTheGameAndContinueResumesIt()
    {
        using var game = new Launch();
        // Pausing while a ball is readied opens Settings.
        var paused = game.Do(Accept + "\n" + Start(1) + "\nclick ContinueGameCmd\nclick Pause\nshow");
        Assert.Equal("Settings", Value(paused, "open"));
        // Speed drops to 0, and the Pause button is no longer listed.
        Assert.Equal("0", Value(paused, "game speed"));
        Assert.DoesNotContain("[Pause]", Lines(paused));
        Assert.Contains("CmdBackToMainMenu is hidden.", game.Do("click CmdBackToMainMenu"));
        Assert.Contains("No power meter is shown.", game.Do("hold 1"));
        var resumed = game.Do("click CmdContinueGame\nshow");
        // Continuing restores speed 1.4, and holding charges the launcher again.
        Assert.Equal("1.4", Value(resumed, "game speed"));
        Assert.Contains("[Pause]", Lines(resumed));
        Assert.Contains("The power meter shows 6000.", game.Do("hold 1"));
    }

    [Fact]
    public void SettingsMuteAndSetTheVolumeAndBackLeadsToTheMenu()
    {
        string prefs;
        using (var game = new Launch())
        {
            // Both mutes on and the master slider at 0 give −80 dB on all three channels.
            var shown = game.Do(Accept + "\nclick Settings\ntoggle MuteBackground on\ntoggle MuteEffects on\nslide MasterVolume 0\nshow");
            Assert.Equal("Master -80, BG -80, SFX -80", Value(shown, "volume (dB)"));
            // A slider of 0.5 sets master to −38.5 while the muted background and effects stay at
            // −80.
            shown = game.Do("slide MasterVolume 0.5\nshow");
            Assert.Equal("Master -38.5, BG -80, SFX -80", Value(shown, "volume (dB)"));
            // MuteMaster forces master to −80 over the slider, and turning it off brings back
            // −38.5.
            Assert.Equal("Master -80, BG -80, SFX -80", Value(game.Do("toggle MuteMaster on\nshow"), "volume (dB)"));
            Assert.Equal("Master -38.5, BG -80, SFX -80", Value(game.Do("toggle MuteMaster off\nshow"), "volume (dB)"));
            Assert.EndsWith("Loading, MainMenu", Value(game.Do("click CmdBackToMainMenu\nshow"), "open"));
            // The background mute is already saved as 1 before quit.
            Assert.Equal("1", Saved(game, "PLAYER_MUTE_BG"));
            game.Do("quit");
            prefs = game.Prefs;
        }
        using var again = new Launch(prefs: prefs);
        var restored = again.Do("click Settings\nshow");
        // After the relaunch, master reads 0 dB while both mutes keep −80 and the background
        // toggle shows on.
        Assert.Equal("Master 0, BG -80, SFX -80", Value(restored, "volume (dB)"));
        Assert.Contains("[MuteBackground: on]", Lines(restored));
    }

    [Fact]
    public void TheStoreAnswersNotPaidAndGivesNothing()
    {
        using var game = new Launch();
        // Each of the four store buttons prints a not-paid answer.
        var shown = game.Do(Accept + "\nclick OpenStoreButton\nclick Buy100Credits\nclick Buy300Credits\nclick Buy1000Credits\nclick CmdRemoveAdsPurchase\nshow");
        foreach (var product in new[] { "100 credits", "300 credits", "1000 credits", "remove ads" })
            Assert.Contains("[store] " + product + ": not paid", shown);
        // No credits are added, and the remove-ads button is still listed as tappable.
        Assert.Equal("300", Value(shown, "PlayerCredits"));
        Assert.Equal("300", Saved(game, "PLAYER_CREDITS"));
        Assert.Contains("[CmdRemoveAdsPurchase]", Lines(shown));
        // Closes the store, plays one single-credit game into holes 1 to 5, returns to the menu
        // and reopens the store.
        string aGame = "click CloseStore\n" + Start(1) + "\n" + Balls(1, 2, 3, 4, 5) + "\nclick ContinueGameCmd\nclick OK\nclick OpenStoreButton";
        // The predicate runs a whole game each time; the check passes if any of the five games
        // prints a video ad.
        Assert.Contains(Enumerable.Range(0, 5), _ => game.Do(aGame).Contains("[ad] video"));
    }

    [Fact]
    public void WatchingAnAdGivesThirtyCredits()
    {
        using var game = new Launch();
        var shown = game.Do(Accept + "\nclick WatchAdForCredits\nshow");
        // The rewarded video adds 30 credits, shown and saved.
        Assert.Contains("[ad] rewardedVideo", shown);
        Assert.Equal("330", Value(shown, "PlayerCredits"));
        Assert.Equal("330", Saved(game, "PLAYER_CREDITS"));
    }

    [Fact]
    public void PlayGamesShowsWhatWasReportedUntilSignedOut()
    {
        using var game = new Launch();
        // A one-credit game with no payout leaves 299 credits, which the credits leaderboard then
        // shows.
        var shown = game.Do(Accept + "\n" + Start(1) + "\n" + Balls(1, 2, 3, 4, 5) + "\nclick ContinueGameCmd\nclick OK\nclick Settings\n" +
            "click CmdAchieve\nclick CmdLeaderboardPayout\nclick CmdLeaderboardCredits\nclick CmdLeaderboardGamesPlayed");
        Assert.Contains("[Play Games] achievements of Alice: ACHIEVEMENT_ID_PLACEHOLDER", shown);
        Assert.Contains("leaderboard LEADERBOARD_PAYOUT_ID_PLACEHOLDER: Alice 0", shown);
        Assert.Contains("leaderboard LEADERBOARD_CREDITS_ID_PLACEHOLDER: Alice 299", shown);
        Assert.Contains("leaderboard LEADERBOARD_GAMESPLAYED_ID_PLACEHOLDER: Alice 1", shown);
        // After sign-out, the Play Games buttons print nothing.
        Assert.DoesNotContain("[Play Games]", game.Do("click CmdSignOut\nclick CmdAchieve\nclick CmdLeaderboardPayout"));
        // Reopening Settings lists CmdAchieve as not tappable.
        Assert.Contains("[CmdAchieve] (can't tap)", Lines(game.Do("click CmdBackToMainMenu\nclick Settings\nshow")));
    }

    [Fact]
    public void TheCloseUpMirrorsTheChosenCard()
    {
        using var game = new Launch();
        // The close-up button does nothing before a game shows cards.
        Assert.Contains("CardCloseUp2 is hidden.", game.Do(Accept + "\nclick CardCloseUp2"));
        // A number from card 2's third row is played so card 2 has a mark to compare.
        int number = Cards[1].R2[2];
        var cards = game.Do(Start(3) + "\n" + Balls(number) + "\nshow");
        var card = Card(cards, "Card 2");
        var shown = game.Do("click CardCloseUp2\nshow");
        Assert.EndsWith("CardCloseUp", Value(shown, "open"));
        var closeUp = Card(shown, "Card 2");
        // The card's rows must match exactly; the header is compared only from its first ')', so
        // the text before it may differ between the two views.
        Assert.Equal(card.Skip(1), closeUp.Skip(1));
        Assert.Equal(card[0].Substring(card[0].IndexOf(')')), closeUp[0].Substring(closeUp[0].IndexOf(')')));
        Assert.Equal('+', Mark(closeUp, number));
        // Closing the close-up returns to the InsertCredits panel.
        Assert.Equal("InsertCredits", Value(game.Do("click CloseCardCloseUp\nshow"), "open"));
        Assert.Equal(Card(cards, "Card 1").Skip(1), Card(game.Do("click CardCloseUp1\nshow"), "Card 1").Skip(1));
    }

    [Fact]
    public void HowToPlayPagesThroughTheRulesAndItsTables()
    {
        using var game = new Launch();
        var shown = game.Do(Accept + "\nclick HowToPlay\nshow");
        // Page 1's Back button is listed but cannot be tapped.
        Assert.Equal("1", Value(shown, "Page"));
        Assert.Contains("[Back] (can't tap)", Lines(shown));
        Assert.Contains("Back can't be tapped now.", game.Do("click Back"));
        shown = game.Do("click Foward\nshow");
        Assert.Equal("2", Value(shown, "Page"));
        // Page 2 mentions the 1 to 6 credits range.
        Assert.Contains("1 to 6 credits", shown);
        // Four more Foward clicks reach page 6, which holds the three-in-a-line table.
        shown = game.Do("click Foward\nclick Foward\nclick Foward\nclick Foward\nshow");
        Assert.Equal("6", Value(shown, "Page"));
        Assert.Equal("3 in a line: 4", Value(shown, "Three"));
        Assert.DoesNotContain("1 to 6 credits", shown);
        shown = game.Do("click Back\nshow");
        Assert.Equal("5", Value(shown, "Page"));
        Assert.DoesNotContain("3 in a line", shown);
        // Tapping HowToPlay again closes the pages and lists the menu's Settings again.
        shown = game.Do("click HowToPlay\nshow");
        Assert.DoesNotContain(Lines(shown), l => l.StartsWith("Page:"));
        Assert.Contains("[Settings]", Lines(shown));
    }

    [Fact]
    public void TiltingThePhoneChangesTheGravity()
    {
        using var game = new Launch();
        // A tilt of (0.5, −0.5) gives gravity (2.5, −12.3), and no tilt gives (0.0, −9.8).
        Assert.Equal("(2.5, -12.3)", Value(game.Do("tilt 0.5 -0.5\nshow"), "Gravity"));
        Assert.Equal("(0.0, -9.8)", Value(game.Do("tilt 0 0\nshow"), "Gravity"));
    }

    [Fact]
    public void SlowMotionHalvesTheSpeedUntilTheStarPowerRunsOut()
    {
        using var game = new Launch();
        // SlowMotion halves speed to 0.5 and locks its own button.
        var slow = game.Do(Accept + "\nclick SlowMotion\nshow");
        Assert.Equal("0.5", Value(slow, "game speed"));
        Assert.Contains("[SlowMotion] (can't tap)", Lines(slow));
        // Speed is still halved after 6 seconds and back to 1 after 9 seconds in all.
        Assert.Equal("0.5", Value(game.Do("wait 6\nshow"), "game speed"));
        Assert.Equal("1", Value(game.Do("wait 3\nshow"), "game speed"));
    }

    [Theory]
    [InlineData("click Play\nclick ExitGameCmd")]
    [InlineData("click Settings\nclick ExitGame")]
    [InlineData("click Play\nclick InsertCreditCmd\nclick StartGameCmd\nclick ContinueGameCmd\nhold 1\nland 1\nclick ContinueGameCmd\nhold 1\nland 2\nclick ContinueGameCmd\nhold 1\nland 3\nclick ContinueGameCmd\nhold 1\nland 4\nclick ContinueGameCmd\nhold 1\nland 5\nclick ContinueGameCmd\nclick OK\nclick Exit")]
    public void ExitEndsTheGame(string commands)
    {
        using var game = new Launch();
        var shown = game.Do(Accept + "\n" + commands + "\nshow");
        // The output ends with the exit message, and the trailing show never appears as "> show",
        // so no command ran after the exit.
        Assert.EndsWith("The game has ended.", shown.Trim());
        Assert.DoesNotContain("> show", shown);
    }
}

/// <summary>
/// The store with the billing stand-in answering paid, which only a test's own call does: the scene is
/// built in the test's process, as the start builds it, and its store buttons are tapped.
/// </summary>
public class PaidStoreTests : FreshState
{
    [Fact]
    public void APaidPurchaseAddsItsCreditsAndRemovesTheAds()
    {
        // Screen output goes to a StringWriter so the store and ad lines can be counted; the
        // finally block restores the console.
        var screen = new StringWriter();
        UnityEngine.EngineLoop.Screen = screen;
        var scene = BuiltScene();
        UnityEngine.UI.Button Tap(string name)
        {
            // Passing true includes inactive children so hidden buttons are found; Single throws
            // if the name is missing or repeated.
            var button = scene.Root.GetComponentsInChildren<UnityEngine.UI.Button>(true).Single(b => b.name == name);
            button.onClick.Invoke();
            return button;
        }
        Tap("OpenStoreButton");
        // Set after the store opens and reset in finally, since this static flag would carry into
        // other tests.
        AppStore.Billing.AnswersPaid = true;
        try
        {
            // Running totals from 300 credits: +100 gives 400, +300 gives 700, +1000 gives 1700.
            foreach (var (product, total) in new[] { ("Buy100Credits", "400"), ("Buy300Credits", "700"), ("Buy1000Credits", "1700") })
            {
                Tap(product);
                Assert.Equal(total, scene.Ui._playerCredits.text);
            }
            Assert.Equal(1700, UnityEngine.PlayerPrefs.GetInt("PLAYER_CREDITS"));
            // Tap returns the button, so the test can check it is disabled after the remove-ads
            // purchase.
            Assert.False(Tap("CmdRemoveAdsPurchase").interactable);
            var ads = scene.Root.GetComponentsInChildren<JalriRoAdManager>(true).First();
            for (int game = 0; game < 5; game++) ads.ShowAd();
            // The pattern takes two-word product names, such as "100 credits" or "remove ads", so
            // four paid lines mean three credit packs plus remove ads.
            Assert.Equal(4, Regex.Matches(screen.ToString(), @"\[store\] \S+ \S+: paid").Count);
            // With ads removed, none of the five ShowAd calls prints an ad.
            Assert.DoesNotContain("[ad]", screen.ToString());
        }
        finally
        {
            AppStore.Billing.AnswersPaid = false;
            UnityEngine.EngineLoop.Screen = Console.Out;
        }
    }
}
