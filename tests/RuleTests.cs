/*
 * Unit tests run the game's scripts inside the test process and check its rules: where lines are
 * found on a card, what they pay, what a credit count buys, which state changes a game allows, and
 * how credits, prefs, audio, ads and the ball behave. Every test class derives from FreshState,
 * and xUnit builds a new instance for each test, so its constructor wipes the scripts' shared
 * static state before every test. That shared state is also why the assembly attribute below turns
 * parallel runs off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scripts keep static state, so tests run one at a time and each starts from a cleared one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class FreshState
{
    /// <summary>
    /// The order matters: each static reference is cleared before a new AchievementManager is
    /// added, because the magic-number test reads AchievementManager._Instance and expects it to be
    /// there. CreditManager is left uninitialised, so a test that spends credits must call Init
    /// itself first.
    /// </summary>
    protected FreshState()
    {
        EngineLoop.Reset();
        // Cleared before DeleteAll, so the wipe and any later writes do not use a prefs file path
        // set by an earlier test.
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        CreditManager.isInit = false;
        CreditManager.Credits = 0;
        CreditManager.PreviousCredits = 0;
        GameDefinition._Instance = null;
        AchievementManager._Instance = null;
        new GameObject("Achievements").AddComponent<AchievementManager>();
    }

    /// <summary>The game's scene, built in the test's process as the start builds it, after one frame.</summary>
    protected static Scene BuiltScene()
    {
        // The scene is built from the same CardLayouts.txt file that Launch loads. The root is
        // activated and one frame is run, so scripts that set themselves up on their first frame
        // have done so before the test reads the scene.
        var scene = new Scene();
        scene.Build(Scene.LoadCards(System.IO.Path.Combine(System.AppContext.BaseDirectory, "CardLayouts.txt")));
        scene.Root.SetActive(true);
        EngineLoop.Frame();
        return scene;
    }

    /// <summary>
    /// Both arrays are always five long; the given cells fill them in order and the rest stay 0,
    /// with the cell count passed as the length. For example, Line(Dir.R, (0,0), (0,1), (0,2))
    /// gives rows {0,0,0,0,0}, columns {0,1,2,0,0} and length 3. Passing more than five cells
    /// overruns the arrays.
    /// </summary>
    protected static WinningLine Line(Dir d, params (int r, int c)[] cells)
    {
        var rows = new int[5];
        var cols = new int[5];
        for (int i = 0; i < cells.Length; i++) { rows[i] = cells[i].r; cols[i] = cells[i].c; }
        return new WinningLine(rows, cols, cells.Length, d);
    }
}

public class CardSearchDiskTests : FreshState
{
    /// <summary>
    /// Only the last hit's result is kept and asserted, so the win returned (the last one at index
    /// WinCount-1) is the one that final hit completed.
    /// </summary>
    static WinningLine LastWin(params (int r, int c)[] hits)
    {
        var disk = new CardSearchDisk();
        bool won = false;
        foreach (var h in hits) won = disk.RegisterHit(h.r, h.c);
        Assert.True(won);
        return disk.ListOfDetectedWins[disk.WinCount - 1];
    }

    [Fact]
    public void FindsLinesInEveryDirectionWithTheirLength()
    {
        var across = LastWin((3, 0), (3, 1), (3, 2), (3, 3));
        Assert.Equal((Dir.R, 4, true), (across.Direction, across.Length, across.LocatedOnSuperLine));
        // The hits arrive out of order, with row 1 filled last, so the line is only complete after
        // the gap closes.
        var down = LastWin((0, 2), (2, 2), (1, 2));
        Assert.Equal((Dir.D, 3), (down.Direction, down.Length));
        // The main diagonal is not irregular, while the up-slope below, which starts at (0,3), is.
        var slopeDown = LastWin((0, 0), (1, 1), (2, 2), (3, 3), (4, 4));
        Assert.Equal((Dir.DR, 5, false), (slopeDown.Direction, slopeDown.Length, slopeDown.LocatedOnIrregularDiagonal));
        var slopeUp = LastWin((0, 3), (1, 2), (2, 1));
        Assert.Equal((Dir.DL, 3, true), (slopeUp.Direction, slopeUp.Length, slopeUp.LocatedOnIrregularDiagonal));
        // The corners count as a line only once all four have been hit.
        var corners = LastWin((0, 0), (4, 4), (0, 4), (4, 0));
        Assert.Equal((Dir.Corners, true), (corners.Direction, corners.LocatedOnCorners));
    }

    [Fact]
    public void GapsAndTwoInARowAreNoWin()
    {
        // Two adjacent hits, then a hit that leaves a gap at (0,2), then an unrelated cell: none
        // of these makes a win, so a win needs at least three cells in an unbroken line.
        var disk = new CardSearchDisk();
        Assert.False(disk.RegisterHit(0, 0));
        Assert.False(disk.RegisterHit(0, 1));
        Assert.False(disk.RegisterHit(0, 3));
        Assert.False(disk.RegisterHit(2, 4));
        Assert.Empty(disk.ListOfDetectedWins);
    }
}

public class CardScoreDiskTests : FreshState
{
    /// <summary>
    /// Each call scores a single line on a fresh disk built from a blank CardDefinition, and the
    /// modifiers are set before scoring.
    /// </summary>
    static int Score(WinningLine line, bool diagonal = false, bool corners = false, bool super = false, bool magic = false)
    {
        var disk = new CardScoreDisk(ScriptableObject.CreateInstance<CardDefinition>());
        disk.SetScoreModifiers(diagonal, corners, super, magic);
        return disk.GetFinalScoreFromList(new List<WinningLine> { line });
    }

    [Fact]
    public void LinesPayByLength()
    {
        // The pay tiers are 4 for three cells, 20 for four and 100 for five.
        Assert.Equal(4, Score(Line(Dir.R, (0, 0), (0, 1), (0, 2))));
        Assert.Equal(20, Score(Line(Dir.D, (0, 0), (1, 0), (2, 0), (3, 0))));
        Assert.Equal(100, Score(Line(Dir.R, (1, 0), (1, 1), (1, 2), (1, 3), (1, 4))));
    }

    [Fact]
    public void SuperLinesRaiseRowThreeOneTierOnlyWhenOn()
    {
        // With super lines on, a three-cell line in row 3 pays the four-cell tier (20). With them
        // off it pays the normal 4, and row 2 is never raised.
        var row3 = Line(Dir.R, (3, 0), (3, 1), (3, 2));
        Assert.Equal(20, Score(row3, super: true));
        Assert.Equal(4, Score(row3));
        Assert.Equal(4, Score(Line(Dir.R, (2, 0), (2, 1), (2, 2)), super: true));
    }

    [Fact]
    public void CornersAndOffCentreDiagonalsPayOnlyWithTheirFeature()
    {
        // The four corners pay nothing unless the corners feature is on, and then they pay the
        // five-cell tier of 100.
        var corners = new WinningLine(new[] { 0, 4, 0, 4 }, new[] { 0, 4, 4, 0 }, 4, Dir.Corners);
        Assert.Equal(0, Score(corners));
        Assert.Equal(100, Score(corners, corners: true));
        // A diagonal starting at (0,1) pays only with diagonals on, while the main diagonal pays 4
        // without any feature. A FinalCardPayout built directly with tiers 4/20/100 and its last
        // flag false also pays 0 for the off-centre line.
        var offCentre = Line(Dir.DR, (0, 1), (1, 2), (2, 3));
        Assert.Equal(0, Score(offCentre));
        Assert.Equal(4, Score(offCentre, diagonal: true));
        Assert.Equal(4, Score(Line(Dir.DR, (0, 0), (1, 1), (2, 2))));
        Assert.Equal(0, new FinalCardPayout(new List<WinningLine> { offCentre }, 4, 20, 100, false).FinalWinAmount);
    }

    [Fact]
    public void MagicNumberDoublesTheBestLine()
    {
        // The four-cell line's 20 is doubled to 40, and scoring with magic on also sets the
        // achievement under that key in the fresh manager.
        Assert.Equal(40, Score(Line(Dir.D, (0, 0), (1, 0), (2, 0), (3, 0)), magic: true));
        Assert.True(AchievementManager._Instance["CgkI7NDO9M4TEAIQAw"]);
    }
}

public class GameSetTests : FreshState
{
    [Fact]
    public void CreditsUnlockCardsThenDiagonalsThenMagic()
    {
        // Credits switch on cards first: 3 credits give the first three of six cards and no
        // diagonals. 7 credits give all six cards but only the first diagonal flag and no magic
        // (value 0). 10 credits add both diagonal flags and magic, with the magic value drawn from
        // the five numbers listed.
        var three = new GameSet(3);
        Assert.Equal(new[] { true, true, true, false, false, false }, three.isCards);
        Assert.False(three.isDiagonals[0]);
        var seven = new GameSet(7);
        Assert.All(seven.isCards, Assert.True);
        Assert.Equal(new[] { true, false }, seven.isDiagonals);
        Assert.Equal(new[] { false, false }, seven.isMagicNumber);
        Assert.Equal(0, seven.MagicNumberValue);
        var ten = new GameSet(10);
        Assert.Equal(new[] { true, true }, ten.isDiagonals);
        Assert.Equal(new[] { true, true }, ten.isMagicNumber);
        Assert.Contains(ten.MagicNumberValue, new[] { 1, 7, 9, 22, 25 });
    }

    [Fact]
    public void NoCreditsMakeNoGame()
    {
        Assert.True(GameSet.EmptyGameSet().isEmptyGameset);
        var none = new GameSet(0);
        Assert.DoesNotContain(true, none.isCards);
        Assert.False(none.isSuperLinesPossible || none.isCornersPossible);
    }
}

public class GameStateTests : FreshState
{
    /// <summary>
    /// A new controller is forced into the starting state and then asked to move. A refused move
    /// leaves GameState at the start, so the result is true only when the state reached the target
    /// and HasGameStateChanged was set.
    /// </summary>
    static bool Moves(GameState from, GameState to)
    {
        var game = new GameObject("Game").AddComponent<GameController>();
        game.GameState = from;
        game.ChangeGameState(to);
        return game.GameState == to && game.HasGameStateChanged;
    }

    [Fact]
    public void AGameGoesRoundItsStatesInOrder()
    {
        Assert.True(Moves(GameState.GameOver, GameState.Prepare));
        Assert.True(Moves(GameState.Prepare, GameState.BallPrep));
        Assert.True(Moves(GameState.BallPrep, GameState.ReadyToShoot));
        Assert.True(Moves(GameState.ReadyToShoot, GameState.Playing));
        Assert.True(Moves(GameState.Playing, GameState.NewResult));
        // Playing can both end in a result and go back to another shot, and NewResult can lead to
        // either BallPrep or ReadyToShoot.
        Assert.True(Moves(GameState.Playing, GameState.ReadyToShoot));
        Assert.True(Moves(GameState.NewResult, GameState.BallPrep));
        Assert.True(Moves(GameState.NewResult, GameState.ReadyToShoot));
        Assert.True(Moves(GameState.Paused, GameState.Playing));
    }

    [Fact]
    public void SkippingAStateIsRefused()
    {
        Assert.False(Moves(GameState.GameOver, GameState.BallPrep));
        Assert.False(Moves(GameState.Prepare, GameState.Playing));
        Assert.False(Moves(GameState.ReadyToShoot, GameState.NewResult));
        Assert.False(Moves(GameState.NewResult, GameState.Playing));
    }
}

public class GameDefinitionTests : FreshState
{
    [Fact]
    public void AGameIsCommittedOnceAndConsumedOnce()
    {
        // A second commit is refused while one is waiting. Consuming returns the committed set
        // once, and after that returns an empty set.
        var definition = new GameObject("Definition").AddComponent<GameDefinition>();
        Assert.True(definition.CommitGame(new GameSet(4)));
        Assert.False(definition.CommitGame(new GameSet(5)));
        Assert.Equal(4, definition.ConsumeGame().CreditsDeposited);
        Assert.True(definition.ConsumeGame().isEmptyGameset);
    }

    [Fact]
    public void CommittingUndeductedCreditsSpendsThem()
    {
        PlayerPrefs.SetInt("PLAYER_CREDITS", 50);
        CreditManager.Init(50);
        var definition = new GameObject("Definition").AddComponent<GameDefinition>();
        // With false passed, committing charges the set's 6 credits (50 to 44) in both the manager
        // and the prefs. The refused commit that follows charges nothing.
        definition.CommitGame(new GameSet(6), false);
        Assert.Equal(44, CreditManager.Credits);
        Assert.Equal(44, PlayerPrefs.GetInt("PLAYER_CREDITS"));
        Assert.False(definition.CommitGame(new GameSet(3), false));
        Assert.Equal(44, CreditManager.Credits);
    }
}

public class CreditManagerTests : FreshState
{
    public CreditManagerTests()
    {
        // Each test here starts with 50 credits, both stored and loaded.
        PlayerPrefs.SetInt("PLAYER_CREDITS", 50);
        CreditManager.Init(50);
    }

    [Fact]
    public void SpendingTakesCreditsAndMarksTheGameInProgress()
    {
        Assert.True(CreditManager.PlayerSpendCredits(10));
        Assert.Equal(40, CreditManager.Credits);
        Assert.Equal(40, PlayerPrefs.GetInt("PLAYER_CREDITS"));
        Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_GAMEINPROGRESS"));
    }

    [Fact]
    public void SpendingMoreThanTheBalanceIsRefused()
    {
        // 51 is more than the 50 held, so the spend is refused and the balance stays. Once the
        // manager is marked uninitialised, spending throws instead.
        Assert.False(CreditManager.PlayerSpendCredits(51));
        Assert.Equal(50, CreditManager.Credits);
        CreditManager.isInit = false;
        Assert.Throws<UnityException>(() => CreditManager.PlayerSpendCredits(1));
    }

    [Fact]
    public void PayoutsAdsAndPurchasesAddToTheStoredBalance()
    {
        // Running total: 50 plus a 25 payout is 75, which also clears the in-progress flag. A 30
        // ad brings it to 105 and a 300 purchase to 405, and each step is written to prefs.
        CreditManager.PlayerGetCredits(25);
        Assert.Equal(75, CreditManager.Credits);
        Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_GAMEINPROGRESS"));
        Assert.Equal(75, PlayerPrefs.GetInt("PLAYER_CREDITS"));
        CreditManager.PlayerWatchedAd(30);
        Assert.Equal(105, PlayerPrefs.GetInt("PLAYER_CREDITS"));
        CreditManager.PlayerPurchasedCredits(300);
        Assert.Equal(405, CreditManager.Credits);
        Assert.Equal(405, PlayerPrefs.GetInt("PLAYER_CREDITS"));
    }

    [Fact]
    public void AnInterruptedGameIsRefundedAtTheNextLaunch()
    {
        CreditManager.isInit = false;
        PlayerPrefs.SetInt("PLAYER_CREDITS", 40);
        PlayerPrefs.SetInt("PLAYER_GAMEINPROGRESS", 1);
        // Init gets the stored 40, the in-progress flag 1, and the values 10 and 50. The test
        // expects 50 (40 plus 10) and the flag cleared, in the manager and in prefs alike.
        CreditManager.Init(40, 1, 10, 50);
        Assert.Equal(50, CreditManager.Credits);
        Assert.False(CreditManager.GameInProgress);
        Assert.Equal((50, 0), (PlayerPrefs.GetInt("PLAYER_CREDITS"), PlayerPrefs.GetInt("PLAYER_GAMEINPROGRESS")));
    }
}

public class AudioTests : FreshState
{
    static AudioManager Manager()
    {
        var audio = new GameObject("Audio").AddComponent<AudioManager>();
        audio.Mixer = new UnityEngine.Audio.AudioMixer();
        return audio;
    }

    [Fact]
    public void MutingAChannelByItsLevelSilencesTheMixerAndOneManagerStays()
    {
        var audio = Manager();
        Assert.Same(audio, AudioManager._Instance);
        // A second manager does not replace the first as the instance.
        Manager();
        Assert.Same(audio, AudioManager._Instance);
        // Setting -80 mutes the channel. Unmuting restores -10, so the level from before the mute
        // is kept.
        audio.Game = -10f;
        audio.Game = -80f;
        Assert.Equal(-80f, audio.GetVolumeLevel(Vol.GameSFX));
        audio.GameMute = false;
        Assert.Equal(-10f, audio.GetVolumeLevel(Vol.GameSFX));
        audio.Master = -80f;
        Assert.Equal(-80f, audio.GetVolumeLevel(Vol.Master));
    }

    [Fact]
    public void MusicLoopsAndASavedMuteHoldsAtTheNextStart()
    {
        // The mute preference is saved before SoundManager exists, and one frame is run so it
        // reads the preference as it would at the start.
        PlayerPrefs.SetInt("MutePreference", 1);
        var sound = new GameObject("Sound").AddComponent<SoundManager>();
        EngineLoop.Frame();
        var source = sound.GetComponent<AudioSource>();
        Assert.True(source.mute);
        // The clip is one second of mono audio: 44100 samples at 44100 Hz.
        sound.PlayMusic(new SoundManager.Sound { clip = AudioClip.Create("Music", 44100, 1, 44100, false) });
        Assert.True(source.loop && source.isPlaying);
    }
}

public class CardAndBallTests : FreshState
{
    [Fact]
    public void AGameActsOnThePaidCardsAndAPreviewResetUnlightsTheCard()
    {
        var scene = BuiltScene();
        scene.Ui.vInsertCredits.SetActive(true);
        // A game bought with 3 credits acts on exactly three cards.
        CardView.StartGame(new GameSet(3));
        Assert.Equal(3, CardView.AC.Count);
        var side = scene.Root.GetComponentsInChildren<CardDisplay>(true)[0];
        // Setting a card up for preview after activating it puts its inactive sprite back.
        side.SetCardActivatedPreview();
        side.SetupCardForPreview();
        Assert.Same(side.Sprite_Inactive, side.cardImage.sprite);
    }

    [Fact]
    public void AShotWithoutAForceUsesTheDefault()
    {
        var ball = new GameObject("Ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        var controller = ball.AddComponent<BallController>();
        // Ready must be set before shooting. With no force given, the first force added is (0,
        // 5000).
        controller.Ready = true;
        controller.ShootBall();
        Assert.Equal(new Vector2(0, 5000), controller.body.AddedForces[0]);
    }
}

public class AdAndHelperTests : FreshState
{
    [Fact]
    public void ARewardedAdPaysAndHidesItsOverlay()
    {
        PlayerPrefs.SetInt("PLAYER_CREDITS", 50);
        CreditManager.Init(50);
        var ads = new GameObject("Ads").AddComponent<JalriRoAdManager>();
        ads.AdOverlay = new GameObject("Overlay");
        // The reward adds 10 credits (50 to 60) and hides the overlay.
        ads.TryShowAdForReward();
        Assert.Equal(60, CreditManager.Credits);
        Assert.False(ads.AdOverlay.activeSelf);
    }

    [Fact]
    public void AFunctionLeftForTheEndOfTheFrameRuns()
    {
        bool ran = false;
        // The callback waits in a coroutine until the end of a frame, so it has run only after one
        // EngineLoop frame.
        new GameObject("Waiter").AddComponent<MonoBehaviour>().StartCoroutine(GameUI.WaitTillEndOfFrame(() => ran = true));
        EngineLoop.Frame();
        Assert.True(ran);
    }
}
