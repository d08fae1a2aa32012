/*
 * Builds one scene of the game the way the inspector would wire it, then drives it from standard
 * input. Each line gives a span of seconds and the pad inputs held through it, and plays as that
 * many fixed 1/60 s frames. Build creates every object and hands the one CommandSystem to Main.
 * After each line, Main prints Screen's summary of slots, lights, timer, both craft, picture
 * effects, hum and winner. The tests call Build and Play directly, so Build must run first to give
 * the frames a scene.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: puts the scene's objects together as the inspector wires them, then plays frames from
/// the pads' input read on standard input, a line at a time: seconds, then the inputs held.
/// </summary>
public class Program
{
    /// <summary>
    /// Every frame steps by this fixed length whatever the real time, so a line's seconds become a
    /// frame count: 0.5 s gives 30 frames.
    /// </summary>
    const float frameLength = 1.0f / 60;

    static void Main()
    {
        CommandSystem commandSystem = Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped here because Play reads the first word without checking, and
            // an empty split would leave no word.
            if (line.Trim().Length == 0)
                continue;
            // A false result only means the seconds did not parse: no frame has run and the held
            // inputs are unchanged.
            if (!Play(line))
                Console.WriteLine("Type seconds, then what is held, e.g.: 0.5 A0 DpadVert1=-1");
            else
                Console.WriteLine(Screen(commandSystem));
        }
    }

    /// <summary>
    /// Holds the line's inputs (a button name, or an axis such as DpadVert0=1) for its seconds.
    /// </summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (!float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            return false;
        // Each line replaces all held inputs, so anything it does not name counts as released for
        // its whole span.
        Input.held.Clear();
        foreach (string word in words.Skip(1))
        {
            string[] pair = word.Split('=');
            // A word without = is a button held at 1, and DpadVert1=-1 holds that axis at -1.
            Input.held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
        }
        // Rounding picks the nearest count: 0.02 s is 1.2 frames, so it runs one frame. Spans
        // under about 0.0083 s, or negative ones, run no frame yet still return true.
        for (int frame = (int)Math.Round(seconds / frameLength); frame > 0; frame--)
            Engine.Frame(frameLength);
        return true;
    }

    static T Add<T>(string name, Vector2 position) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = position;
        return o.AddComponent<T>();
    }

    static PlayerController Craft(string name, int playerID, Vector2 position, PlayerController.Dir dir)
    {
        BoxCollider2D box = Add<BoxCollider2D>(name, position);
        // The facing is kept twice, as a quarter turn about z per Dir step and as m_currentDir,
        // and both are set here so they start in agreement.
        box.transform.rotation = Quaternion.Euler(0, 0, 90 * (int)dir);
        PlayerController player = box.gameObject.AddComponent<PlayerController>();
        player.playerID = playerID;
        player.m_currentDir = dir;
        return player;
    }

    /// <summary>
    /// Screen and the tests read this Text's enabled flag to tell which side won.
    /// </summary>
    static TextFadeIn WinText(string name)
    {
        Text text = Add<Text>(name, new Vector2(0, 0));
        text.gameObject.AddComponent<AudioSource>();
        return text.gameObject.AddComponent<TextFadeIn>();
    }

    /// <summary>
    /// Begins a fresh scene and builds the game in it.
    /// </summary>
    public static CommandSystem Build()
    {
        // Clearing first lets each test build its own game on the shared static engine.
        Engine.NewScene();
        RectTransform panel = Add<RectTransform>("Panel", new Vector2(0, 0));
        panel.gameObject.AddComponent<ScreenShake>();
        // The arrays are handed over empty and filled at the end; they are shared by reference, so
        // the CommandSystem sees the filled entries.
        var actionIcons = new ActionScript[6];
        var lights = new LightScript[6];
        RectTransform bar = Add<RectTransform>("TimerBar", new Vector2(0, 0));
        bar.sizeDelta = new Vector2(20, 300);
        bar.gameObject.AddComponent<TimerBar>();

        PostProcess pp = Add<PostProcess>("Camera", new Vector2(0, 0));
        pp.mat = new Material();
        pp.rtOut = new RenderTexture();

        AudioSource hum = Add<AudioSource>("CommandSystem", new Vector2(0, 0));
        hum.volume = 0.4f;
        hum.Play();
        Hummer hummer = hum.gameObject.AddComponent<Hummer>();
        hummer.sample = hum;
        hummer.pp = pp;
        // The fields below are set after AddComponent has already sent Awake, so they are in place
        // only from Start, on the first frame. On this object, GetComponent<AudioSource> gives the
        // hum, which was added first, not WarningClip.
        CommandSystem commandSystem = hum.gameObject.AddComponent<CommandSystem>();
        commandSystem.WarningClip = hum.gameObject.AddComponent<AudioSource>();
        commandSystem.actionIcons = actionIcons;
        commandSystem.lights = lights;
        commandSystem.invaderWinnerThingy = WinText("InvaderWins");
        commandSystem.interceptorWinnerThingy = WinText("InterceptorWins");
        // The craft start 20 units apart on y 0, each facing the other.
        commandSystem.player0 = Craft("Interceptor", 0, new Vector2(10, 0), PlayerController.Dir.Left);
        commandSystem.player1 = Craft("Invader", 1, new Vector2(-10, 0), PlayerController.Dir.Right);

        // With a craft's default 1 by 1 box, this goal is touched once the craft's centre is less
        // than 1 from x 12 and less than 8.5 from y 0.
        BoxCollider2D goal = Add<BoxCollider2D>("Goal", new Vector2(12, 0));
        goal.gameObject.tag = "EndGameTrigger";
        goal.size = new Vector2(1, 16);
        goal.isTrigger = true;
        // Each order's sprite is named after it, so an icon's sprite name reads back as its order.
        var orders = Enum.GetValues<MovementCommand>().ToDictionary(c => c, c => new Sprite { name = c.ToString() });
        // The tests tell lights apart by the first letter of these names: o, r or g.
        Sprite off = new Sprite { name = "off" }, red = new Sprite { name = "red" }, green = new Sprite { name = "green" };
        for (int i = 0; i < 6; i++)
        {
            Image icon = Add<Image>("Icon" + i, new Vector2(0, 0));
            actionIcons[i] = icon.gameObject.AddComponent<ActionScript>();
            actionIcons[i].spriteMoveForward = orders[MovementCommand.MoveForward];
            actionIcons[i].spriteMoveLeft = orders[MovementCommand.MoveLeft];
            actionIcons[i].spriteMoveRight = orders[MovementCommand.MoveRight];
            actionIcons[i].spriteRotateLeft = orders[MovementCommand.RotateLeft];
            actionIcons[i].spriteRotateRight = orders[MovementCommand.RotateRight];
            Image light = Add<Image>("Light" + i, new Vector2(0, 0));
            lights[i] = light.gameObject.AddComponent<LightScript>();
            lights[i].sprite_off = off;
            lights[i].sprite_red = red;
            lights[i].sprite_green = green;
        }
        return commandSystem;
    }

    static string Describe(string side, PlayerController player)
    {
        Vector3 p = player.transform.position;
        // Coordinates print with up to two decimals: -8.5 stays -8.5, and 10 prints as 10.
        return !player.gameObject.activeSelf ? side + " gone"
            : string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}) {3}", side, p.x, p.y, player.m_currentDir);
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    static string Screen(CommandSystem cs)
    {
        var slots = Enumerable.Range(0, 6).Select(i =>
        {
            Image icon = cs.actionIcons[i].GetComponent<Image>();
            return i + ":" + (icon.enabled ? icon.sprite.name : "hidden") + "/" + cs.lights[i].GetComponent<Image>().sprite.name;
        });
        Material mat = cs.GetComponent<Hummer>().pp.mat;
        AudioSource hum = cs.GetComponent<Hummer>().sample;
        // The invader's text is checked first, so it is named if both were shown.
        string win = cs.invaderWinnerThingy.GetComponent<Text>().enabled ? "invader wins"
            : cs.interceptorWinnerThingy.GetComponent<Text>().enabled ? "interceptor wins" : "no winner";
        // The timer is the TimerBar's height, 300 at the start; the hum's volume is shown only
        // while it plays.
        return string.Format(CultureInfo.InvariantCulture, "{0} | timer {1:0} | {2} | {3} | noise {4:0.00} close {5:0.00} | hum {6} | {7}",
            string.Join(" ", slots), UnityEngine.Object.FindObjectOfType<TimerBar>().GetComponent<RectTransform>().rect.height,
            Describe("interceptor", cs.player0), Describe("invader", cs.player1), mat.GetFloat("_NoiseScale"), mat.GetFloat("_BlackClose"),
            hum.isPlaying ? hum.volume.ToString("0.00", CultureInfo.InvariantCulture) : "stopped", win);
    }
}
