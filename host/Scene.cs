/*
 * Builds in code the whole object tree the game scripts run on, and exposes the parts that Program
 * drives. These are the UI and GameController, the lift and gate colliders, named colliders for
 * the rollovers, spring, bumper and gate, holes by number, and the ordered list of views.
 * LoadCards parses a text file into card definitions. Build passes them on: the card holder
 * receives the array, the how-to-play pages use the first card's prizes, and each definition gets
 * a side card. Build creates the managers first, then the canvas with its views in drawing order,
 * then the playfield. Every object starts under an inactive root, so the caller activates Root
 * once Build has returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppStore;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene the scripts expect, as Unity would load it: every object under an inactive
/// root, every reference the scripts read set as the inspector would, each button wired to its handler.
/// Art and sound are blank placeholders with a name.
/// </summary>
public class Scene
{
    /// <summary>
    /// Created inactive in Build; Program activates it afterwards.
    /// </summary>
    public GameObject Root;
    public UI Ui;
    public GameController Game;
    public Collider2D Lift, Gate;
    /// <summary>
    /// Keyed by tag for the two rollovers and by name for Gate, Spring and Bumper. The roll and
    /// bump commands look colliders up here.
    /// </summary>
    public readonly Dictionary<string, Collider2D> Colliders = new Dictionary<string, Collider2D>();
    /// <summary>
    /// Hole triggers keyed by hole number, filled in BuildPlayfield; Land looks them up here.
    /// </summary>
    public readonly Dictionary<int, Collider2D> Holes = new Dictionary<int, Collider2D>();
    /// <summary>
    /// The order of adding is the drawing order: a later view covers an earlier one when both are
    /// open.
    /// </summary>
    public readonly List<GameObject> Views = new List<GameObject>();

    /// <summary>
    /// Three colours reused as the inactive, intermediate and active tints across cards, features
    /// and the power meter.
    /// </summary>
    static readonly Color Grey = new Color(.5f, .5f, .5f), Dim = new Color(.8f, .8f, .3f), Bright = new Color(.1f, .9f, .2f);

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        // Objects default to active. A false flag hides the object and its children until a script
        // shows it.
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Sprite Art(string name)
    {
        // Each sprite is a 1x1 texture carrying the given name, which Show prints for card
        // sprites.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A mono clip at 44100 samples per second; half a second gives 22050 samples.
    /// </summary>
    static AudioClip Sound(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    static AudioSource Source(GameObject parent, string name) => Obj(name, parent).AddComponent<AudioSource>();

    static TMP_Text Label(GameObject parent, string name, string text = "", bool active = true)
    {
        var label = Obj(name, parent, active).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Handlers are added in the order given, so a click runs them in that order.
    /// </summary>
    static Button Button(GameObject parent, string name, params Action[] handlers)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        foreach (var h in handlers) button.onClick.AddListener(h);
        return button;
    }

    static Toggle Toggle(GameObject parent, string name, Action<bool> handler)
    {
        var toggle = Obj(name, parent).AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(handler);
        return toggle;
    }

    /// <summary>
    /// Puts a CircleCollider2D on a new object, with the tag and the trigger flag set as given.
    /// </summary>
    static Collider2D Collider(GameObject parent, string name, string tag, bool trigger)
    {
        var go = Obj(name, parent);
        go.tag = tag;
        var collider = go.AddComponent<CircleCollider2D>();
        collider.isTrigger = trigger;
        return collider;
    }

    GameObject View(GameObject canvas, string name)
    {
        // Views start hidden and are registered in Views in the order they are made.
        var view = Obj(name, canvas, false);
        Views.Add(view);
        return view;
    }

    /// <summary>Reads the six card layouts shipped beside the scripts.</summary>
    public static CardDefinition[] LoadCards(string path)
    {
        // Blank lines and lines starting with # are skipped. Every other line must be integers
        // separated by spaces, or int.Parse throws.
        var rows = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()).ToArray();
        // Five rows make one card, and integer division drops any leftover: 31 rows give six cards
        // and the last row is ignored.
        var cards = new CardDefinition[rows.Length / 5];
        for (int n = 0; n < cards.Length; n++)
        {
            var card = cards[n] = ScriptableObject.CreateInstance<CardDefinition>();
            // The definition's Name field and its object name both get the 1-based label.
            card.Name = card.name = "Card " + (n + 1);
            card.GameCardNumber = n + 1;
            card.R0 = rows[5 * n]; card.R1 = rows[5 * n + 1]; card.R2 = rows[5 * n + 2]; card.R3 = rows[5 * n + 3]; card.R4 = rows[5 * n + 4];
        }
        return cards;
    }

    public void Build(CardDefinition[] cardDefs)
    {
        Root = new GameObject("Scene");
        // The root stays inactive while every reference below is set.
        Root.SetActive(false);

        // Managers
        var managers = Obj("Managers", Root);
        var achievements = Obj("AchievementManager", managers).AddComponent<AchievementManager>();
        var audioObj = Obj("AudioManager", managers);
        var audio = audioObj.AddComponent<AudioManager>();
        audio.Mixer = new AudioMixer { name = "Mixer" };
        // Each exposed volume parameter starts at 0 dB; Show reads MasterVolume, BGVolume and
        // SFXVolume back.
        foreach (var p in new[] { "MasterVolume", "BGVolume", "MusicBGVolume", "AmbientBGVolume", "SFXVolume", "UISFXVolume", "GameSFXVolume" })
            audio.Mixer.SetFloat(p, 0f);
        audio.GameplayAudioSrc = Source(audioObj, "GameplayAudio");
        audio.UIAudioSrc = Source(audioObj, "UIAudio");
        audio.AmbientAudioSrc = Source(audioObj, "AmbientAudio");
        audio.MusicAudioSrc = Source(audioObj, "MusicAudio");
        // The clip arrays hold blank clips with descriptive names and set lengths.
        audio.GameSoundArray = new[] { Sound("Ball Lands", .5f), Sound("Ball Drops", .5f), Sound("Ball Rolls", .5f), Sound("Ball Leaves Lift", .4f),
            Sound("Ball Lifted", .6f), Sound("Light Or Spring", .4f), Sound("Bumper", .2f), Sound("Gate", .2f) };
        audio.UISFXArray = new[] { Sound("Click", .1f), Sound("Back", .1f), Sound("Coins Won", .6f), Sound("Coin Inserted", .3f) };
        audio.MusicArray = new[] { Sound("Music", 60f) };
        var definition = Obj("GameDefinition", managers).AddComponent<GameDefinition>();
        Obj("CardDefHolder", managers).AddComponent<CardDefHolder>().CardDefs = cardDefs;
        var bank = Obj("NumImgBank", managers).AddComponent<NumImgBank>();
        // Fills the public fields N1 to N25 by name through reflection, one sprite per card
        // number.
        for (int i = 1; i <= 25; i++) typeof(NumImgBank).GetField("N" + i).SetValue(bank, Art("Number " + i));
        bank.ActiveOverlay = Art("Active Overlay");
        bank.WinningHitOverlay = Art("Winning Hit Overlay");
        var play = Obj("PlayServicesHelper", managers).AddComponent<PlayServicesHelper>();
        var ads = Obj("AdManager", managers).AddComponent<JalriRoAdManager>();

        // The canvas: UI and SettingsController on one object
        var canvasObj = Obj("Canvas", Root);
        // The ad manager draws on the same canvas object that holds the UI.
        ads.AdCanvas = canvasObj.AddComponent<Canvas>();
        var ui = Ui = canvasObj.AddComponent<UI>();
        var settings = canvasObj.AddComponent<SettingsController>();
        ui.GooglePlayGod = play;
        ui.AdUtil = ads;
        ui.gameDefinition = definition;
        ui.audioManager = audio;
        ui.settingsController = settings;

        // The title and player bar starts hidden, and so does the fader below it.
        var bar = ui.TitleAndPlayerBarParentObj = Obj("TitleAndPlayerBar", canvasObj, false);
        ui.TitleBar = Obj("TitleBar", bar);
        ui.TitleBarText = Label(ui.TitleBar, "Title", "Bingo Pinball");
        ui.PlayerDataBar = Obj("PlayerDataBar", bar);
        ui._playerName = Label(ui.PlayerDataBar, "PlayerName");
        ui._playerCredits = Label(ui.PlayerDataBar, "PlayerCredits");
        ui._playerImage = Obj("PlayerImage", ui.PlayerDataBar).AddComponent<Image>();
        ui.UIFade = Obj("Fader", canvasObj, false);
        ui.UIFade.AddComponent<Image>();

        // Views are full-screen panels, drawn in this order: an open view covers those before it.
        ui.vAppPolicy = View(canvasObj, "AppPolicy");
        Label(ui.vAppPolicy, "PolicyText", "Please read and accept the app policy to play.");
        Button(ui.vAppPolicy, "ReadPolicy", ui._APPPOLICYOPENURLCMD_);
        Button(ui.vAppPolicy, "AcceptPolicy", ui._APPPOLICY_CONTINUECMD_);

        ui.vLoading = View(canvasObj, "Loading");
        Label(ui.vLoading, "LoadingText", "Signing in...");

        // The main menu object is shared with the Play services helper.
        var main = ui.vMainMenu = play.MainMenuView = View(canvasObj, "MainMenu");
        Button(main, "Play", ui._STARTGAMECMDCLICK_);
        var how = Button(main, "HowToPlay", ui._ONHOWTOPLAYCMDCLICK_).gameObject;
        // HelpText and BackText are children of the HowToPlay button, and BackText starts hidden.
        ui.HelpText = Label(how, "HelpText", "How To Play").gameObject;
        ui.BackText = Label(how, "BackText", "Back", false).gameObject;
        // Game options are a plain child of the main menu, not a view, so they are covered
        // whenever the main menu is.
        var options = ui.vGameOptions = Obj("GameOptions", main);
        Button(options, "Settings", ui._GOTOSETTINGSVIEW_);
        ui.OpenStoreButton = Button(options, "OpenStoreButton", ui._SHOWSTORE_).gameObject;
        Button(options, "WatchAdForCredits", ui.startWatchAdFlow);
        Button(options, "Exit", ui._EXITCMD_);
        // The how-to-play pages sit inside the main menu and start hidden; they use the first
        // card's prizes.
        BuildHowToPlay(ui.vHowToPlay = Obj("HowToPlayPages", main, false), cardDefs[0]);

        // The playfield hangs from the root rather than the canvas and is not a view, so CanUse
        // never finds its controls covered.
        var field = Obj("Playfield", Root);
        var game = Game = ui.gController = field.AddComponent<GameController>();

        BuildInsertCredits(ui, View(canvasObj, "InsertCredits"), cardDefs);

        var over = ui.vGameOver = View(canvasObj, "GameOver");
        // PayoutDetails sits on the insert-credits view and is reached through cardDisplayState,
        // while its labels live in the game-over view.
        var payout = ui.cardDisplayState.payoutObj = ui.vInsertCredits.AddComponent<PayoutDetails>();
        payout.Achievements = achievements;
        ui._txtPayout = Label(over, "Payout");
        payout.txtTotalPay = Label(over, "TotalPayout");
        payout.txtC1Pay = Label(over, "Card1Payout");
        payout.txtC2Pay = Label(over, "Card2Payout");
        payout.txtC3Pay = Label(over, "Card3Payout");
        payout.txtC4Pay = Label(over, "Card4Payout");
        payout.txtC5Pay = Label(over, "Card5Payout");
        payout.txtC6Pay = Label(over, "Card6Payout");
        Button(over, "OK", ui._ONGAMEOVERCONTINUECMDCLICK_);

        var paused = ui.vPaused = View(canvasObj, "Settings");
        // Each mute toggle owns two icon children, one for its muted look and one for its unmuted
        // look.
        settings.CbBG = Toggle(paused, "MuteBackground", settings._BGTOGGLE_);
        settings.BG = Obj("BackgroundIcon", settings.CbBG.gameObject);
        settings.BG_Mute = Obj("BackgroundMutedIcon", settings.CbBG.gameObject);
        settings.CbSFX = Toggle(paused, "MuteEffects", settings._SFXTOGGLE_);
        settings.SFX = Obj("EffectsIcon", settings.CbSFX.gameObject);
        settings.SFX_Mute = Obj("EffectsMutedIcon", settings.CbSFX.gameObject);
        var volume = Obj("MasterVolume", paused).AddComponent<VolumeControl>();
        volume.Channel = Vol.Master;
        volume.VolumeLevel = volume.GetComponent<Slider>();
        // The slider starts at 1 and reports its changes to SliderManualChangeValue; the master
        // mute toggle is a child of the same object.
        volume.VolumeLevel.value = 1f;
        volume.VolumeLevel.onValueChanged.AddListener(volume.SliderManualChangeValue);
        volume.MuteToggle = Toggle(volume.gameObject, "MuteMaster", volume.ToggleButtonPressed);
        settings.CbDebug = Toggle(paused, "Debug", settings._DEBUGSETTINGTOGGLE_);
        settings.CmdCurrentGameOverView = Button(paused, "CmdCurrentGameOverView", settings._CARDOVERVIEW_);
        settings.CmdAchieve = Button(paused, "CmdAchieve", ui._SHOWACHIEVMEENTSUI_);
        settings.CmdLeaderboardPayout = Button(paused, "CmdLeaderboardPayout", ui._SHOWLEADERBOARDPAYOUTUI_);
        settings.CmdLeaderboardCredits = Button(paused, "CmdLeaderboardCredits", ui._SHOWLEADERBOARDCREDITSUI_);
        settings.CmdLeaderboardGamesPlayed = Button(paused, "CmdLeaderboardGamesPlayed", ui._SHOWLEADERBOARDGAMESPLAYED_);
        settings.CmdSignOut = Button(paused, "CmdSignOut", ui._SIGNOUTOFGOOGLEPLAYSERVICES_);
        // Continue runs the UI unpause first and the game unpause second.
        settings.CmdContinueGame = Button(paused, "CmdContinueGame", ui._UNPAUSEGAME_, game._CMDUNPAUSEGAME_).gameObject;
        settings.CmdBackToMainMenu = Button(paused, "CmdBackToMainMenu", settings._BACKTOMAINMENU_).gameObject;
        Button(paused, "ExitGame", settings._EXITGAME_);

        var store = ui.vStore = View(canvasObj, "Store");
        // Each store button passes a product label and the matching credit handler to Billing.Buy.
        Button(store, "Buy100Credits", () => Billing.Buy("100 credits", ui._PURCHASE100CREDITS_));
        Button(store, "Buy300Credits", () => Billing.Buy("300 credits", ui._PURCHASE300CREDITS_));
        Button(store, "Buy1000Credits", () => Billing.Buy("1000 credits", ui._PURCHASE1000CREDITS_));
        ui.CmdRemoveAdsPurchase = Button(store, "CmdRemoveAdsPurchase", () => Billing.Buy("remove ads", ui._PURCHASEREMOVEADS_));
        Button(store, "CloseStore", ui._CLOSESTORE_);

        var large = ui.LargeCardObject = View(canvasObj, "CardCloseUp");
        // Card id 99 gives the object the name Large Card.
        ui.LargeCardView = BuildCard(large, 99);
        Button(large, "CloseCardCloseUp", ui._CARDCLOSEUPVIEWCLOSE_);

        // The ad overlay is the last view, so it covers all the others when open.
        ads.AdOverlay = ui.vAdActiveOverlay = View(canvasObj, "AdOverlay");
        Label(ads.AdOverlay, "AdText", "Watching an ad...");
        // The pause button sits on the canvas outside every view, and a click runs the UI pause
        // and then the game pause.
        ui.CmdPauseButton = Button(canvasObj, "Pause", ui._PAUSEGAME_, game._CMDPAUSEGAME_).gameObject;

        BuildPlayfield(field, game);
    }

    static void BuildHowToPlay(GameObject pages, CardDefinition card)
    {
        var view = pages.AddComponent<PageView>();
        // Ten pages joined by form feeds; the label's page number picks which one Show prints.
        view._text = Label(pages, "Rules", string.Join("\f",
            "Insert 1 to 10 credits, then press Start.",
            "Each credit lights more of the game:",
            "Hold the screen to charge the launcher and let go to shoot the ball.",
            "Each of the five balls lands in a hole from 1 to 25 and marks that number on every card.",
            "Three, four or five marked numbers in a row, column or diagonal pay the card's prize:",
            "Prizes:",
            "Super lines: when lit, a line on the fourth row pays one prize higher.",
            "Corners: when lit, the four marked corners pay like five in a line.",
            "Magic number: land a ball in its hole to double the prize of every winning card.",
            "Diagonals off the centre pay only on cards whose diagonals are lit."));
        view.CurrentPageDisplay = Label(pages, "Page");
        // The credit and payout tables start hidden.
        view.CreditTable = Obj("CreditTable", pages, false);
        Label(view.CreditTable, "Credits1To6", "1 to 6 credits: cards 1 to 6");
        Label(view.CreditTable, "Credits7And8", "7 and 8 credits: diagonals on cards 1-3, then 4-6");
        Label(view.CreditTable, "Credits9And10", "9 and 10 credits: magic number on cards 1-3, then 4-6");
        view.PayoutTable = Obj("PayoutTable", pages, false);
        // Prize labels read the Three, Four and Five values of the card passed in.
        Label(view.PayoutTable, "Three", "3 in a line: " + card.Three);
        Label(view.PayoutTable, "Four", "4 in a line: " + card.Four);
        Label(view.PayoutTable, "Five", "5 in a line or corners: " + card.Five);
        Label(view.PayoutTable, "Magic", "magic number: prize x 2");
        view.Back = Button(pages, "Back", view.onGoBackward);
        view.Foward = Button(pages, "Foward", view.onGoFoward);
    }

    static void BuildInsertCredits(UI ui, GameObject insert, CardDefinition[] cardDefs)
    {
        var display = ui.vInsertCredits = insert;
        // A single CardStateDisplay serves as both the card display state and the game starter.
        var csd = ui.cardDisplayState = ui.gameStarter = insert.AddComponent<CardStateDisplay>();
        csd.vInsertCredits = display;
        csd.InactiveColor = Grey;
        csd.LightUpColor = Dim;
        csd.ActiveColor = Bright;
        csd.txtUserCredits = Label(insert, "Credits");
        csd.txtCreditsInserted = Label(insert, "CreditsInserted");

        var panel = csd.vInsertCreditsPanel = Obj("InsertCreditsPanel", insert);
        csd.txtSuperStatus = Label(panel, "SuperLines");
        csd.txtCornersStatus = Label(panel, "Corners");
        csd.txtMagicStatus = Label(panel, "MagicNumber");
        csd.InsertCreditCmd = Button(panel, "InsertCreditCmd", csd.onInsertCreditCmdClick);
        csd.InsertMaxCmd = Button(panel, "InsertMaxCmd", csd.onInsertMaxCmdClick);
        csd.StartGameCmd = Button(panel, "StartGameCmd", csd.onStartGameCmdClick);
        csd.CancelGameCmd = Button(panel, "CancelGameCmd", csd.onCancelCmdClick);
        csd.WatchAdCmd = Button(panel, "WatchAdCmd", csd.OnWatchAdCmdClick);
        csd.ExitGameCmd = Button(panel, "ExitGameCmd", csd.onExitGameCmdClick);

        // The forced overview panel and the manual overview panel both start hidden.
        var forced = csd.vForcedCardOverviewPanel = Obj("ForcedCardOverviewPanel", insert, false);
        csd.txtSuperStatus2 = Label(forced, "SuperLines");
        csd.txtCornersStatus2 = Label(forced, "Corners");
        csd.txtMagicStatus2 = Label(forced, "MagicNumber");
        csd.ContinueGameCmd = Button(forced, "ContinueGameCmd", csd.onContinueCmdClick);
        csd.vManualCardOverviewPanel = Obj("ManualCardOverviewPanel", insert, false);

        var cards = Obj("Cards", insert);
        for (int i = 1; i <= 6; i++)
        {
            // slot is copied on each pass so that every close-up button keeps its own index from 0
            // to 5. A lambda capturing i would instead see the value the loop leaves at the end.
            int slot = i - 1;
            // The close-up button is made a child of its card, which is where ShowCard finds it.
            Button(BuildCard(cards, i).gameObject, "CardCloseUp" + i, () => ui._CARDCLOSEUPVIEWSHOW_(slot));
        }
        var side = Obj("SideCards", insert);
        // One side card per definition, numbered from 1; Show skips these.
        csd.Cards = cardDefs.Select((def, n) => BuildSideCard(side, n + 1, def)).ToArray();
    }

    /// <summary>
    /// A card's feature light: an Image plus a Feature holding the three tints.
    /// </summary>
    static Feature Light(GameObject card, string name)
    {
        var go = Obj(name, card);
        go.AddComponent<Image>();
        var light = go.AddComponent<Feature>();
        light.DisabledColor = Grey;
        light.InactiveColor = Dim;
        light.ActiveColor = Bright;
        return light;
    }

    static CardView BuildCard(GameObject parent, int id)
    {
        var go = Obj(id == 99 ? "Large Card" : "Card " + id, parent);
        var view = go.AddComponent<CardView>();
        view.CardId = id;
        view.CardSprite = go.AddComponent<Image>();
        view.InactiveCardSprite = view.CardSprite.sprite = Art("Card Unlit");
        view.ActiveCardSprite = Art("Card Lit");
        view.CardTitle = Label(go, "Title");
        view.NumHolder = Obj("Numbers", go);
        // Builds five rows of five number cells. Each cell has its own image and an Overlay child
        // image, tinted grey, dim and bright for inactive, active and hit.
        var rows = new CardNumView[5][];
        for (int r = 0; r < 5; r++)
        {
            rows[r] = new CardNumView[5];
            for (int c = 0; c < 5; c++)
            {
                var cell = Obj("Number " + r + "," + c, view.NumHolder);
                var num = rows[r][c] = cell.AddComponent<CardNumView>();
                num.NumUI = cell.AddComponent<Image>();
                num.OverlayUI = Obj("Overlay", cell).AddComponent<Image>();
                num.InactiveColor = num.OverlayInactiveColor = Grey;
                num.ActiveColor = num.OverlayActiveColor = Dim;
                num.HitColor = num.OverlayHitColor = Bright;
            }
        }
        // Rows are assigned one by one to Row0 through Row4; Show reads them back through CN.
        view.Row0 = rows[0]; view.Row1 = rows[1]; view.Row2 = rows[2]; view.Row3 = rows[3]; view.Row4 = rows[4];
        view.SL = Light(go, "SuperLinesLight");
        view.C = Light(go, "CornersLight");
        view.MN = Light(go, "MagicNumberLight");
        view.D = Light(go, "DiagonalsLight");
        return view;
    }

    static CardDisplay BuildSideCard(GameObject parent, int id, CardDefinition def)
    {
        var go = Obj("Side Card " + id, parent);
        go.AddComponent<Image>();
        go.AddComponent<GridLayoutGroup>();
        var card = go.AddComponent<CardDisplay>();
        card.CardDef = def;
        card.Sprite_Inactive = Art("Side Card Unlit");
        card.Sprite_Active = Art("Side Card Lit");
        card.Sprite_DiagonalsNoSuper = Art("Side Card Diagonals");
        card.Sprite_SuperNoDiagonals = Art("Side Card Super Lines");
        card.sprite_Full = Art("Side Card Full");
        var corners = Obj("Corners", go);
        corners.AddComponent<Image>();
        card.CornersFeature = corners.AddComponent<CornersFeature>();
        card.CornersFeature.PossibleColor = Dim;
        card.CornersFeature.ActivatedColor = Bright;
        var super = Obj("SuperLines", go);
        super.AddComponent<Image>();
        card.SuperLineFeature = super.AddComponent<SuperlineFeature>();
        card.SuperLineFeature.PossibleColor = Dim;
        card.SuperLineFeature.ActivatedColor = Bright;
        var magic = card.MagicNumFeature = Obj("MagicNumber", go).AddComponent<MagicNumFeature>();
        // The magic number's image and value label sit in a hidden container, while the diagonal
        // feature uses its own object as its container.
        magic.FeatureContainer = Obj("Container", magic.gameObject, false);
        magic.CurImage = magic.FeatureContainer.AddComponent<Image>();
        magic.txtMagicNumber = Label(magic.FeatureContainer, "MagicNumberValue");
        magic.Possible = Dim;
        magic.Activated = Bright;
        var diagonal = card.DiagonalFeature = Obj("Diagonals", go).AddComponent<DiagonalFeature>();
        diagonal.FeatureContainer = diagonal.gameObject;
        diagonal.CurrentImage = diagonal.gameObject.AddComponent<Image>();
        diagonal.Inactive = Grey;
        diagonal.Active = Bright;
        return card;
    }

    void BuildPlayfield(GameObject field, GameController game)
    {
        game.BallSpawn = Obj("BallSpawn", field).transform;
        game.BallSpawn.position = new Vector3(4, -4, 0);
        // Five balls, each with a body, a circle collider and a BallController; Hold reads the
        // body's added forces.
        game.Balls = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var ball = game.Balls[i] = Obj("Ball " + (i + 1), field);
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<CircleCollider2D>();
            ball.AddComponent<BallController>();
        }
        // The lift is a trigger, and Hold sends the exit call for it.
        Lift = Collider(field, "Lift", "BallLift", true);
        var gate = game.Gate = Obj("Gate", field);
        gate.tag = "Gate";
        // The gate is a polygon collider registered under Gate, so bump Gate reaches it.
        Gate = Colliders["Gate"] = gate.AddComponent<PolygonCollider2D>();
        // Each rollover is keyed by its tag, and ShowObject matches the RollOver prefix of that
        // tag to print the light.
        foreach (var (name, tag) in new[] { ("SuperLinesRollOver", "RollOverSuperLines"), ("CornersRollOver", "RollOverCorners") })
        {
            var light = Colliders[tag] = Collider(field, name, tag, true);
            light.gameObject.AddComponent<SpriteRenderer>();
        }
        game.RollOverSuperLine = Colliders["RollOverSuperLines"].gameObject;
        game.RollOverCorners = Colliders["RollOverCorners"].gameObject;
        Colliders["Spring"] = Collider(field, "Spring", "Spring", false);
        Colliders["Bumper"] = Collider(field, "Bumper", "Bumper", false);

        // The meter starts hidden, and Hold reports its value only while it is shown.
        var meter = game.PowerMeterGameObject = Obj("PowerMeter", field, false);
        game.PowerMeter = meter.AddComponent<Slider>();
        // The meter tops out at 15000, with segment ends at 5000 and 10000 set next to the three
        // slider colours.
        game.PowerMeter.maxValue = 15000f;
        game.PowerMeterBG = meter.AddComponent<Image>();
        game.SliderColMin = Grey;
        game.SliderColMid = Dim;
        game.SliderColMax = Bright;
        game.SliderMinEndVal = 5000f;
        game.SliderMiddleEndVal = 10000f;

        // Holes 1 to 25 plus 66, twenty-six in all. Each is a trigger keyed in Holes by its
        // number, with a Pull effector child and a Landed Ball sprite object.
        foreach (var n in Enumerable.Range(1, 25).Append(66))
        {
            var hole = Collider(field, "Hole " + n, "Hole", true);
            var controller = hole.gameObject.AddComponent<HoleController>();
            controller.HoleNumber = n;
            controller.GravityCollider = Holes[n] = hole;
            Obj("Pull", hole.gameObject).AddComponent<PointEffector2D>();
            controller.BallClone = Obj("Landed Ball", hole.gameObject);
            controller.BallClone.AddComponent<SpriteRenderer>();
        }

        var tilt = Obj("TiltManager", field).AddComponent<TiltManager>();
        tilt.text = Obj("Gravity", tilt.gameObject).AddComponent<Text>();
        // Both tilt multipliers are set to 5.
        tilt.mutiplierx = tilt.mutipliery = 5f;
        var slowMo = Obj("SlowMotionFeature", field).AddComponent<TestSlowMoFeature>();
        // The slow-motion button lives under the playfield, outside every view.
        slowMo.B = Button(slowMo.gameObject, "SlowMotion", slowMo.enableStarPower);
    }
}
