/*
 * Drives the game from a line-based command script. Main loads preferences, builds the scene
 * through Scene, activates its root and lets it settle, then hands each input line to Do. Do turns
 * a command into a button press, a toggle or slider change, a held screen press, a trigger or
 * collision call on the ball in play, or axis input. It then advances frames through Run so the
 * game reacts before the next line is read. Show walks the active object tree and prints the
 * visible views, labels, controls and cards. Player output goes to the captured standard output,
 * while the game's own console writes go to standard error.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The start: does the engine's part. It builds the scene, runs its frames and turns the player's
/// commands, one a line on standard input, into taps, presses, tilts and what the physics would report.
/// </summary>
public class Program
{
    /// <summary>
    /// Frames run after setup and after each acting command, so timers, fades and physics have time
    /// to react before the next line is read.
    /// </summary>
    const float SettleSeconds = 2f;
    const string Usage = "Commands: click NAME, toggle NAME on|off, slide NAME VALUE, hold SECONDS, roll super|corners, bump Spring|Bumper|Gate, land N, tilt X Y, wait SECONDS, show, quit.";
    readonly Scene scene;
    readonly TextWriter screen;
    /// <summary>
    /// Set only while Land runs. The physics-step handler registered in the constructor uses it to
    /// keep reporting that the ball stays in this hole.
    /// </summary>
    Collider2D landingHole;

    Program(Scene scene, TextWriter screen)
    {
        this.scene = scene;
        this.screen = screen;
        // Registered once per Program. On every physics step, while Land has a hole set and the
        // active ball still touches it, the ball gets the trigger-stay call the physics engine
        // would send. Outside Land the field is null and the handler does nothing.
        EngineLoop.PhysicsStep += () =>
        {
            var ball = scene.Game.CurrentBall;
            if (landingHole != null && ball != null && ball.gameObject.activeInHierarchy && ball.TouchingHole)
                ball.OnTriggerStay2D(landingHole);
        };
    }

    public static int Main(string[] args)
    {
        // The default preferences file sits in a folder under the user's application data; --prefs
        // replaces the whole path.
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "bingo-pinball", "player.prefs");
        string player = null;
        // Arguments are read in name/value pairs, and any other name ends the run with exit code
        // 2. A lone last word has no value and falls outside the loop bound, so it is skipped.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--player") player = args[i + 1];
            else { Console.Error.WriteLine("usage: Host [--prefs FILE] [--player NAME] < commands"); return 2; }
        }
        // The folder must exist before PlayerPrefs.Load and the final Save. GetFullPath lets a
        // bare file name resolve against the current directory.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));

        // Standard output is what the player sees; the game's own console writes go with the logs.
        var screen = Console.Out;
        // Captured before SetOut, so the player's output still reaches the real standard output.
        EngineLoop.Screen = screen;
        Console.SetOut(Console.Error);
        PlayerPrefs.Load(prefs);
        // Null when --player is not given.
        PlayGamesPlatform.DeviceAccountName = player;

        var scene = new Scene();
        scene.Build(Scene.LoadCards(Path.Combine(AppContext.BaseDirectory, "CardLayouts.txt")));
        // The root is activated only after Build has set every reference.
        scene.Root.SetActive(true);
        var start = new Program(scene, screen);
        start.Run(SettleSeconds);
        string line;
        // Reading stops at end of input or once a quit command sets QuitRequested.
        while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            try { start.Do(line.Trim()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is System.Collections.Generic.KeyNotFoundException)
            {
                start.Say("Can't read \"" + line.Trim() + "\". " + Usage);
            }
        }
        // Preferences are saved once, after the input loop, which includes the case where quit
        // ended it.
        PlayerPrefs.Save();
        screen.WriteLine("The game has ended.");
        return 0;
    }

    void Run(float seconds)
    {
        // Runs round(seconds / FrameLength) frames and stops early if quit is requested. Passing
        // FrameLength itself runs exactly one frame, and a time under half a frame runs none.
        // Math.Round rounds halves to even.
        for (int i = 0; i < Math.Round(seconds / EngineLoop.FrameLength) && !EngineLoop.QuitRequested; i++)
            EngineLoop.Frame();
    }

    void Say(string text) => screen.WriteLine(text);

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>The one of that name the player can see, else any of that name.</summary>
    T Find<T>(string name) where T : Component
    {
        // Inactive objects are included so that a hidden control can still be named in the message
        // from CanUse.
        var all = scene.Root.GetComponentsInChildren<T>(true).Where(c => c.name == name).ToArray();
        return all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
    }

    /// <summary>The open view drawn last, which covers the other open views.</summary>
    GameObject TopView => scene.Views.LastOrDefault(v => v.activeInHierarchy);

    GameObject ViewOf(GameObject go)
    {
        // Walks up from the object through its parents and returns the first one registered as a
        // view. Returns null when the object is outside every view, as the pause button on the
        // canvas is.
        for (var t = go.transform; t != null; t = t.parent)
            if (scene.Views.Contains(t.gameObject)) return t.gameObject;
        return null;
    }

    /// <summary>
    /// Checks in this order: the control exists, it is visible, it is not under a covered view, and
    /// it is interactable. Prints the first failing reason and returns false. A control outside
    /// every view is never treated as covered.
    /// </summary>
    bool CanUse(Selectable control, string name)
    {
        if (control == null) Say("There is no " + name + " here.");
        else if (!control.gameObject.activeInHierarchy) Say(name + " is hidden.");
        else if (ViewOf(control.gameObject) is GameObject view && view != TopView) Say(name + " is covered by " + TopView.name + ".");
        else if (!control.interactable) Say(name + " can't be tapped now.");
        else return true;
        return false;
    }

    BallController BallInPlay()
    {
        var ball = scene.Game.CurrentBall;
        // A ball that exists but is inactive or not in the InPlay state counts as no ball.
        if (ball != null && ball.gameObject.activeInHierarchy && ball.BallState == BallState.InPlay) return ball;
        Say("No ball is in play.");
        return null;
    }

    void Do(string line)
    {
        // Blank lines and lines starting with # are comments in the command script and print
        // nothing.
        if (line.Length == 0 || line.StartsWith("#")) return;
        Say("> " + line);
        // Splits only into the command word and the rest, so arg keeps its inner spaces; for
        // click, the whole rest is the button name.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        BallController ball;
        switch (words[0])
        {
            case "click":
                var button = Find<Button>(arg);
                if (CanUse(button, arg)) button.onClick.Invoke();
                break;
            case "toggle":
                // Only the word on turns a toggle on; off, any other word or no word turns it off.
                var parts = arg.Split(' ');
                var toggle = Find<Toggle>(parts[0]);
                if (CanUse(toggle, parts[0])) toggle.isOn = parts.Length > 1 && parts[1] == "on";
                break;
            case "slide":
                var sliderArgs = arg.Split(' ');
                var slider = Find<Slider>(sliderArgs[0]);
                // A missing value throws IndexOutOfRangeException and a bad one throws
                // FormatException; Main catches both.
                if (CanUse(slider, sliderArgs[0])) slider.value = Number(sliderArgs[1]);
                break;
            case "hold":
                Hold(Number(arg));
                break;
            case "roll":
                // super and corners map to the rollover tags. Any other word is used directly as a
                // collider key, and an unknown one throws KeyNotFoundException.
                if ((ball = BallInPlay()) != null) ball.OnTriggerEnter2D(scene.Colliders[arg == "super" ? "RollOverSuperLines" : arg == "corners" ? "RollOverCorners" : arg]);
                break;
            case "bump":
                // A Collision2D is built around the named collider and passed to the exit handler
                // the physics engine would call after contact.
                if ((ball = BallInPlay()) != null) ball.OnCollisionExit2D(new Collision2D(scene.Colliders[arg]));
                break;
            case "land":
                // Land reports unknown and closed holes itself.
                if ((ball = BallInPlay()) != null) Land(ball, int.Parse(arg));
                break;
            case "tilt":
                var axes = arg.Split(' ');
                // Axis values stay set until another tilt command changes them.
                CrossPlatformInputManager.SetAxis("Horizontal", Number(axes[0]));
                CrossPlatformInputManager.SetAxis("Vertical", Number(axes[1]));
                break;
            case "wait":
                // wait, show and quit return before the settling run, so wait advances only the
                // given time and show advances no frames.
                Run(Number(arg));
                return;
            case "show":
                Show();
                return;
            case "quit":
                EngineLoop.QuitRequested = true;
                return;
            default:
                Say(Usage);
                return;
        }
        // Every acting command ends here, even one that only printed a reason it could not act.
        Run(SettleSeconds);
    }

    /// <summary>Presses the screen for that long; a launched ball then leaves the lift and passes the gate.</summary>
    void Hold(float seconds)
    {
        var ball = scene.Game.CurrentBall;
        // The force count before the press tells afterwards whether the release added a launch
        // force; with no ball the count is zero.
        int forces = ball == null ? 0 : ball.body.AddedForces.Count;
        Input.SetMouseButton(true);
        Run(seconds);
        var meter = scene.Game.PowerMeter;
        // The meter is read and reported while the button is still held down.
        Say(meter.gameObject.activeInHierarchy ? "The power meter shows " + MathF.Round(meter.value) + "." : "No power meter is shown.");
        Input.SetMouseButton(false);
        // Exactly one frame lets the game handle the release.
        Run(EngineLoop.FrameLength);
        if (ball != null && ball.body.AddedForces.Count > forces)
        {
            // Sets the ball's velocity from the last added force, scaled by the fixed step. It
            // then sends the lift and gate exit calls that the ball's flight out of the lift and
            // through the gate would produce.
            ball.body.velocity = ball.body.AddedForces.Last() * (Time.fixedDeltaTime / 100f);
            ball.OnTriggerExit2D(scene.Lift);
            ball.OnTriggerExit2D(scene.Gate);
        }
    }

    /// <summary>Drops the ball into a hole and lets it settle there over the physics steps it counts.</summary>
    void Land(BallController ball, int number)
    {
        // TryGetValue sets landingHole to null when the number is missing, so the physics-step
        // handler stays idle.
        if (!scene.Holes.TryGetValue(number, out landingHole)) { Say("There is no hole " + number + "."); return; }
        // A hole whose collider is disabled is reported closed, and the field is cleared before
        // returning.
        if (!landingHole.enabled) { Say("Hole " + number + " is closed: a ball already landed there this game."); landingHole = null; return; }
        // Velocity is zeroed so the ball stays at the hole while it settles.
        ball.body.velocity = Vector2.zero;
        ball.OnTriggerEnter2D(landingHole);
        // Runs frames until the ball stops touching the hole or is deactivated, up to 600 frames.
        // During these frames the physics-step handler keeps sending trigger-stay.
        for (int i = 0; i < 600 && ball.TouchingHole && ball.gameObject.activeInHierarchy; i++) EngineLoop.Frame();
        // Clearing the field stops the physics-step handler from acting outside Land.
        landingHole = null;
    }

    /// <summary>
    /// The marker printed after each card number, indexed by its numState. For example, the value 7
    /// with numState 2 prints " 7+".
    /// </summary>
    static readonly string[] States = { "?", ".", "+", "#" };

    /// <summary>Prints what the player would see: open views, labels, buttons and cards.</summary>
    void Show()
    {
        var text = new StringBuilder();
        // Lists every active view in drawing order, while the tree printed below shows only the
        // top one.
        text.AppendLine("open: " + string.Join(", ", scene.Views.Where(v => v.activeInHierarchy).Select(v => v.name)));
        ShowObject(scene.Ui.gameObject, text, "");
        ShowObject(scene.Game.gameObject, text, "");
        var ball = scene.Game.CurrentBall;
        if (ball != null && ball.gameObject.activeInHierarchy) text.AppendLine("ball: " + ball.BallState);
        text.AppendLine("game speed: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        var volume = AudioManager._Instance.Mixer;
        // Reads three mixer parameters; a parameter the mixer does not return prints as 0.
        text.AppendLine("volume (dB): " + string.Join(", ", new[] { "Master", "BG", "SFX" }.Select(channel =>
            channel + " " + (volume.GetFloat(channel + "Volume", out float level) ? level : 0f).ToString(CultureInfo.InvariantCulture))));
        screen.Write(text.ToString());
    }

    void ShowObject(GameObject go, StringBuilder text, string indent)
    {
        bool view = scene.Views.Contains(go);
        // Skips inactive objects, side cards and any view other than the top one, together with
        // all their children.
        if (!go.activeInHierarchy || go.GetComponent<CardDisplay>() != null || view && go != TopView) return;
        var card = go.GetComponent<CardView>();
        if (card != null) { ShowCard(card, text, indent); return; }
        var label = go.GetComponent<TMP_Text>();
        // TextMeshPro labels may hold several pages separated by form feeds. Only the page at
        // pageToDisplay, which counts from 1, is shown, and an out-of-range page shows nothing.
        // Without such a label, a legacy Text component is read.
        string words = label != null ? label.text.Split('\f').ElementAtOrDefault(label.pageToDisplay - 1) ?? "" : go.GetComponent<Text>()?.text;
        if (!string.IsNullOrEmpty(words)) text.AppendLine(indent + go.name + ": " + words);
        var control = go.GetComponent<Selectable>();
        string can = control != null && !control.interactable ? " (can't tap)" : "";
        if (control is Button) text.AppendLine(indent + "[" + go.name + "]" + can);
        if (control is Toggle toggle) text.AppendLine(indent + "[" + go.name + ": " + (toggle.isOn ? "on" : "off") + "]" + can);
        if (control is Slider slider) text.AppendLine(indent + "[" + go.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture) + "]" + can);
        // Rollover lights report whether their sprite renderer is drawn.
        if (go.tag.StartsWith("RollOver")) text.AppendLine(indent + go.name + " light: " + (go.GetComponent<SpriteRenderer>().enabled ? "on" : "off"));
        // A view's heading comes after its own lines and before its children, which are indented
        // two more spaces. Other objects pass their indent on unchanged.
        if (view) text.AppendLine(go.name + ":");
        for (int i = 0; i < go.transform.childCount; i++) ShowObject(go.transform.GetChild(i).gameObject, text, view ? indent + "  " : indent);
    }

    void ShowCard(CardView card, StringBuilder text, string indent)
    {
        // One summary line: the title, the current sprite's name and the state of the card's four
        // feature lights.
        text.AppendLine(indent + card.CardTitle.text + " (" + card.CardSprite.sprite.name + ")  super lines " + card.SL.State + ", corners " + card.C.State +
            ", magic number " + card.MN.State + ", diagonals " + card.D.State);
        foreach (var row in card.CN)
            text.AppendLine(indent + "  " + string.Join(" ", row.Select(n => n.Val.ToString().PadLeft(2) + States[(int)n.numState])));
        for (int i = 0; i < card.transform.childCount; i++)
        {
            var child = card.transform.GetChild(i).gameObject;
            // Only child objects carrying a Button, such as the close-up buttons, are printed; the
            // number cells and lights are already reported above.
            if (child.GetComponent<Button>() != null) ShowObject(child, text, indent);
        }
    }
}
