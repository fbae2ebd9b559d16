// The host's part: builds the doll-machine scene in code, as the Unity scene would hold it (the
// game's own classes, their public fields set), runs the stand-in's frame loop and turns typed
// lines into the player's input. Art is blank: named sprites and silent clips.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene once and is then driven by Do, one typed line at a time. Every change in a
/// watched value goes into log with the game time, and quit turns true once the game calls
/// Application.Quit.
/// </summary>
public class DollMachine
{
    /// <summary>
    /// Seconds per frame: each Engine.Step moves Time.time on by this much, and Frames turns typed
    /// seconds into a count of these, 50 to a second.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Names for clip.step, which indexes this array, so the claw watch needs a step from 0 to 6;
    /// EnterGame sets 1, idle.
    /// </summary>
    static readonly string[] steps = { "stopped", "idle", "descending", "closing", "rising", "carrying to the box", "opening" };

    public InputControllClip clip;
    public ClipButton button;
    public AudioPlyer audio;
    public CollectBox box;
    public DollModelGameManager game;
    public GameDataManager data;
    public RandomDollByPos dolls;
    public GameManager manager;
    /// <summary>
    /// Set by the quitting handler; the frame loops in Do and the input loop in Program stop on it.
    /// </summary>
    public bool quit;
    /// <summary>
    /// When true, Log also writes each line to the console.
    /// </summary>
    public bool echo;
    public List<string> log = new List<string>();
    /// <summary>
    /// Each watch keeps the text it last logged. It starts as null, so the first Frame logs every
    /// watched value.
    /// </summary>
    List<(string label, Func<string> value, string last)> watches = new List<(string, Func<string>, string)>();

    public static DollMachine Build(int seed, bool echo = false)
    {
        // Clears the objects, coroutines, tweens, clock and quitting handlers left by an earlier
        // Build, so it must run before the subscription below.
        Engine.Reset();
        // Seeding makes Random's draws repeat for equal seeds, among them the kinds and targets
        // drawn in RandomDollByPos.Start.
        UnityEngine.Random.InitState(seed);
        // Strong gravity for a scene measured in hundreds of units: a body gains 1000 × 0.02 = 20
        // units a second of downward speed each frame.
        Physics2D.gravity = new Vector2(0, -1000);
        var m = new DollMachine { echo = echo };
        Application.quitting += () => { m.quit = true; m.Log("the game quits"); };

        // Sound: four sources, a switch, and a silent clip for every index the game plays.
        var sound = Make("Audio", null, 0, 0);
        var audio = m.audio = sound.AddComponent<AudioPlyer>();
        audio.player = sound.AddComponent<AudioSource>();
        audio.bgmPlayer = sound.AddComponent<AudioSource>();
        audio.describePlayer = sound.AddComponent<AudioSource>();
        audio.machinePlayer = sound.AddComponent<AudioSource>();
        // 26 sound clips and 4 machine clips, indices 0 to 25 and 0 to 3; each lasts half a
        // second, see Clip.
        audio.audioClips = Enumerable.Range(0, 26).Select(i => Clip("sound " + i)).ToArray();
        audio.machineAudio = Enumerable.Range(0, 4).Select(i => Clip("machine " + i)).ToArray();
        audio.bgmAudio = new[] { Clip("music") };
        audio.describeAudios = new[] { "bear", "rabbit", "duck", "red", "blue" }.Select(Clip).ToArray();
        audio.switchIma = Make("SoundSwitch", null, 0, 0).AddComponent<Image>();
        audio.onSpr = Spr("sound on");
        audio.offSpr = Spr("sound off");

        // The claw: the sling's length is its height; the claw hangs at its bottom.
        var sling = Make("Sling", null, -300, 400, true);
        var slingRect = (RectTransform)sling.transform;
        slingRect.pivot = new Vector2(0.5f, 1);
        // With the pivot at the top, the hand's anchor lies sizeDelta.y below the sling: hand y =
        // 400 − 200 = 200, so a taller rectangle lowers the claw.
        slingRect.sizeDelta = new Vector2(200, 200);
        var hand = Make("ClipHand", sling.transform, 0, 0, true);
        ((RectTransform)hand.transform).anchorMin = new Vector2(0.5f, 0);
        // A plain Transform, so it sits at the hand's position plus (0, −40), which is (−300, 160)
        // at the start.
        var detect = Make("DetectPoint", hand.transform, 0, -40);
        Collide<BoxCollider2D>(detect, 20, 20, true);
        detect.AddComponent<DetectPoint>().audioPlayer = audio;
        // The hand's sizeDelta is zero, so the jaws get no anchor offset and sit 40 to either side
        // and 30 below the hand.
        var leftJaw = Make("LeftClip", hand.transform, -40, -30, true);
        Collide<PolygonCollider2D>(leftJaw, 20, 60, false);
        leftJaw.AddComponent<LeftClipHand>().clipHand = hand;
        var rightJaw = Make("RightClip", hand.transform, 40, -30, true);
        Collide<PolygonCollider2D>(rightJaw, 20, 60, false);
        var clip = m.clip = sling.AddComponent<InputControllClip>();
        clip.detectPoint = detect;
        clip.slingRectTrandform = slingRect;
        clip.clipHandTr = hand;
        clip.leftClipTransform = (RectTransform)leftJaw.transform;
        clip.rightClipTransform = (RectTransform)rightJaw.transform;
        clip.audioPlayer = audio;

        // The floor and the dolls resting on it, one in each slot, within the claw's reach.
        var floor = Make("Floor", null, 30, -450);
        floor.tag = "bottomCollider";
        // Its top is at −450 + 50 = −400, and it spans x −240 to 300, under all four slots.
        Collide<BoxCollider2D>(floor, 540, 100, false);
        // Slot centres are 40 above the floor's top, so an 80-high doll rests on it. In
        // Physics2D.Fall a frame's drop of 0.4 to −360.4 is caught at −400 + 40 = −360, and its
        // speed is reset to 0.
        var slots = new[] { -100, 0, 100, 200 }.Select(x => Make("Slot", null, x, -360)).ToArray();
        var dolls = m.dolls = Make("Dolls", null, 0, 0).AddComponent<RandomDollByPos>();
        dolls.dollPos = slots;
        // Each doll is the child of the slot at the same index, since RandomDollByPos reads
        // dollPos and dollPosChild side by side.
        dolls.dollPosChild = slots.Select(s => Make("Doll", s.transform, 0, 0)).ToArray();
        foreach (var doll in dolls.dollPosChild)
        {
            doll.tag = "doll";
            Collide<PolygonCollider2D>(doll, 80, 80, false);
            doll.AddComponent<Rigidbody2D>();
            doll.AddComponent<DollSpeed>();
        }
        // Each slot draws its kind on its own, so several slots can get the same kind.
        dolls.dollDataList = new List<DollData>
        {
            new DollData { Name = "RedBear", SuccessRate = 1, ColorAudioIndex = 3, TypeAudioIndex = 1 },
            new DollData { Name = "BlueRabbit", SuccessRate = 0.8f, ColorAudioIndex = 4, TypeAudioIndex = 2 },
            new DollData { Name = "Duck", SuccessRate = 0.5f, ColorAudioIndex = 0, TypeAudioIndex = 3 },
        };
        // Two of the four placed dolls become targets, and one task icon is made for each below.
        dolls.targetNum = 2;

        // The prize box below the claw's start column, with its mark and its light.
        var prizeBox = Make("PrizeBox", null, -300, -300);
        var box = m.box = prizeBox.AddComponent<CollectBox>();
        box.audioPlayer = audio;
        box.successIma = Make("Mark", prizeBox.transform, 0, 100).AddComponent<Image>();
        box.successSpr = Spr("success mark");
        box.failSpr = Spr("fail mark");
        box.collectPoint = Make("CollectPoint", prizeBox.transform, 0, -20).transform;
        var edge = Make("BottomEdge", prizeBox.transform, 0, 0);
        // A trigger, so it gets OnTrigger messages, and Physics2D.Fall stops no falling body on
        // it.
        Collide<BoxCollider2D>(edge, 120, 100, true);
        var bottomEdge = edge.AddComponent<BottomEdge>();
        bottomEdge.collectBox = box;
        bottomEdge.audioPlayer = audio;
        var shake = prizeBox.AddComponent<BoxShake>();
        shake.box = prizeBox;
        shake.light = Make("Light", prizeBox.transform, 0, 60).AddComponent<Image>();
        shake.lightSprs = new[] { Spr("light 0"), Spr("light 1") };

        var grab = Make("GrabButton", null, 0, -500);
        m.button = grab.AddComponent<ClipButton>();
        m.button.btnIma = grab.AddComponent<Image>();
        m.button.btnSpr = new[] { Spr("button up"), Spr("button down"), Spr("button pressed") };

        // The managers, the task preview and the panels.
        var managers = Make("Managers", null, 0, 0);
        var data = m.data = managers.AddComponent<GameDataManager>();
        // ClickClip takes clipCoin on each call, so 10 coins pay for five calls.
        data.coinNum = 10;
        data.clipCoin = 2;
        var game = m.game = managers.AddComponent<DollModelGameManager>();
        game.tipOp = managers.AddComponent<TipOperation>();
        game.tipOp.btnMove = true;
        // Made with Make, not Panel, so it starts shown, unlike the other three panels.
        game.promptPanel = Make("PromptPanel", null, 0, 0);
        game.failPanel = Panel("FailPanel");
        game.successPanel = Panel("SuccessPanel");
        // The success panel starts inactive, so this behaviour wakes only once the panel is shown.
        game.successPanel.AddComponent<GameSuccessPanel>();
        m.manager = managers.AddComponent<GameManager>();
        m.manager.exitPanel = Panel("ExitPanel");
        var task = Make("TaskPanel", null, 300, 500);
        task.AddComponent<TaskScript>();
        for (int i = 0; i < dolls.targetNum; i++)
        {
            // One icon per target, 60 units apart.
            Make("TaskIcon", task.transform, i * 60, 0).AddComponent<Image>();
        }
        game.dollModelPrompt = Make("TaskPreview", null, 0, 0).AddComponent<DollModelPrompt>();
        game.dollModelPrompt.task = task;

        // What a player sees and hears.
        m.Watch("claw", () => steps[clip.step]);
        m.Watch("coins", () => data.coinNum.ToString());
        m.Watch("grabs", () => clip.holdTime.ToString());
        m.Watch("held", () => clip.dollObj == null ? "nothing" : clip.dollObj.name);
        // Kinds still to collect, in list order; a kind listed twice means two target dolls of
        // that kind.
        m.Watch("targets left", () => dolls.taskDollList.Count == 0 ? "none" : string.Join(", ", dolls.taskDollList.Select(d => d.Name)));
        m.Watch("task preview", () => game.isPrompt ? "shown" : "hidden");
        // While the mark is enabled, the watch logs its sprite's name, which is the name given in
        // Spr.
        m.Watch("mark", () => box.successIma.enabled ? box.successIma.sprite.name : "hidden");
        m.Watch("sound switch", () => audio.switchIma.sprite.name);
        foreach (var panel in new[] { game.promptPanel, game.failPanel, game.successPanel, m.manager.exitPanel })
        {
            // Each iteration captures its own panel, so each watch reads a different panel.
            m.Watch(panel.name, () => panel.activeSelf ? "shown" : "hidden");
        }
        var sources = new[] { ("sound source", audio.player), ("music", audio.bgmPlayer), ("describe", audio.describePlayer), ("machine", audio.machinePlayer) };
        foreach (var (label, source) in sources)
        {
            // isPlaying turns false half a second after Play unless the source loops, because each
            // Clip lasts 0.5 s.
            m.Watch(label, () => source.isPlaying ? "plays " + source.clip.name : "silent");
        }
        // This first frame runs all Awakes, then all Starts: RandomDollByPos renames the dolls,
        // the task preview begins and every watch logs its first value.
        m.Frame();
        // Read after that frame, so it shows the kinds just drawn rather than "Doll".
        m.Log("dolls: " + string.Join(", ", dolls.dollPosChild.Select(d => d.name + " at x " + d.transform.position.x)));
        return m;
    }

    // One line of input: what the player does.
    public void Do(string line)
    {
        // Runs of spaces count as one; an empty or blank line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float seconds = 0;
        // A missing or unreadable number leaves seconds at 0, so "left" alone runs no frame but
        // still stops and logs the claw. The invariant culture makes "0.5" parse the same in every
        // locale.
        if (words.Length > 1) float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        switch (words[0])
        {
            case "left":
            case "right":
                // The direction is set again before each frame and cleared after the loop; "right
                // 1" runs 50 frames, fewer if the game quits on the way.
                for (int i = 0; i < Frames(seconds) && !quit; i++)
                {
                    clip.ClipHorizontalMove(words[0] == "left" ? -1 : 1);
                    Frame();
                }
                clip.ClipHorizontalMove(0);
                Log("claw at x " + clip.transform.localPosition.x);
                break;
            case "grab":
                // One frame after the press lets the watches log what it changed.
                button.OnClick();
                Frame();
                break;
            case "sound":
                audio.SwitchAudio();
                Frame();
                break;
            case "esc":
                // The key counts as down only during the next Engine.Step, which Frame runs at
                // once.
                Engine.Press(KeyCode.Escape);
                Frame();
                break;
            case "yes":
                // Answers only while the exit prompt is shown. No frame runs, because Quit raises
                // quitting at once and that sets quit.
                if (manager.exitPanel.activeInHierarchy) manager.ExitScene();
                break;
            case "wait":
                // "wait 2" runs 100 frames.
                for (int i = 0; i < Frames(seconds) && !quit; i++) Frame();
                break;
            default:
                Log("unknown: " + line + " (left S, right S, grab, sound, esc, yes, wait S)");
                break;
        }
    }

    static int Frames(float seconds)
    {
        // Rounded to the nearest frame: 1 s gives 50 and 0.1 s gives 5; less than half a frame
        // gives none.
        return (int)Math.Round(seconds / FrameTime);
    }

    public void Frame()
    {
        // The game steps first and the watches are read after, so the log shows the state at the
        // end of that frame.
        Engine.Step(FrameTime);
        for (int i = 0; i < watches.Count; i++)
        {
            var (label, value, last) = watches[i];
            string now = value();
            // Unchanged values are skipped, so the log holds only changes.
            if (now == last) continue;
            watches[i] = (label, value, now);
            Log(label + ": " + now);
        }
    }

    void Watch(string label, Func<string> value)
    {
        watches.Add((label, value, null));
    }

    void Log(string text)
    {
        // Prefixed with the game time: Time.time 1 gives "1.00" padded to seven characters, then
        // two spaces.
        text = Time.time.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "  " + text;
        log.Add(text);
        if (echo) Console.WriteLine(text);
    }

    static GameObject Make(string name, Transform parent, float x, float y, bool rect = false)
    {
        // Rect objects get a RectTransform, so anchors, pivot and size apply to their children.
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The parent is set first, then the position, so x and y are local to the parent and its
        // anchor; with no parent they are world coordinates.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Panel(string name)
    {
        var panel = Make(name, null, 0, 0);
        // Starts hidden, so its behaviours neither wake nor update until something shows it.
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The new() bound lets AddComponent make T. The size is the collider's full width and height
    /// around its object's position.
    /// </summary>
    static void Collide<T>(GameObject go, float width, float height, bool trigger) where T : Collider2D, new()
    {
        var c = go.AddComponent<T>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
    }

    static Sprite Spr(string name)
    {
        // A named sprite with no image; the watches log its name.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        // 22050 samples at 44100 Hz, so every clip is 0.5 s long.
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }
}
