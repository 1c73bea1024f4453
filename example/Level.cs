// The engine's part and no more: one level built from the game's own classes, wired as a Unity scene
// would wire them, and the commands that the example runs on it, one frame each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Owns one level's objects and drives the player loop; the constructor builds and starts the
/// scene, Run advances it by commands, and Status, Deaths and MixerLevel read it back without
/// running frames.
/// </summary>
public class Level
{
    /// <summary>
    /// Every frame Run plays lasts this long, so time only moves in steps of 0.02 s; a wait is
    /// turned into a whole number of these frames.
    /// </summary>
    public const float frameLength = 0.02f;
    /// <summary>
    /// The six colour names key the platform, moving platform and bounce pad dictionaries, and
    /// Status lists colors1 before colors2.
    /// </summary>
    public static readonly string[] colors1 = { "red", "yellow", "blue" }, colors2 = { "purple", "green", "orange" };

    public GameObject player1, player2, winScreen;
    public moveCamera camera;
    public ColorSwitchManager colorSwitch;
    public GameManager gameManager;
    public AudioManager audioManager;
    public MenuHandler menuHandler;
    public AudioMixer mixer;
    /// <summary>
    /// One end zone per checkpoint: Run picks the zone by camera.currentCheckpoint, so this length
    /// has to match the camera's checkpoint count of three.
    /// </summary>
    public TargetEndZone[] endZones = new TargetEndZone[3];
    public Dictionary<string, GameObject> platforms = new Dictionary<string, GameObject>();
    public Dictionary<string, PlatformMovement> movingPlatforms = new Dictionary<string, PlatformMovement>();
    public Dictionary<string, BouncePad> bouncePads = new Dictionary<string, BouncePad>();
    /// <summary>
    /// Keyed by master, music, effects and voices; Run accepts these keys as verbs, and MixerLevel
    /// turns each into its mixer parameter name.
    /// </summary>
    public Dictionary<string, Slider> sliders = new Dictionary<string, Slider>();
    /// <summary>
    /// Every AudioSource that Sounds creates, including the unassigned genericJump ones, so Playing
    /// can name whichever of them is playing.
    /// </summary>
    readonly List<AudioSource> sounds = new List<AudioSource>();

    /// <summary>
    /// Loads the level into an empty scene and runs its first frame, in which every script starts.
    /// </summary>
    public Level(string player1StartColor, string player2StartColor)
    {
        // Must come first: each new GameObject adds itself to PlayerLoop.scene, so without
        // clearing it a second Level would also run the first one's scripts, queued Invokes and
        // coroutines.
        PlayerLoop.NewScene();
        GameObject cameraObject = Place("Main Camera", new Vector3(0, 0, -10), null);
        cameraObject.AddComponent<Camera>();
        camera = cameraObject.AddComponent<moveCamera>();
        // Checkpoint i sits at (20i, 2i), and its respawn1 and respawn2 children sit one unit up
        // and one to the left or right; for i = 1 that is (20, 2), (19, 3) and (21, 3).
        camera.checkpoints = new GameObject[3];
        for (int i = 0; i < camera.checkpoints.Length; i++)
        {
            camera.checkpoints[i] = Place("checkpoint" + i, new Vector3(20 * i, 2 * i, 0), null);
            Place("respawn1", new Vector3(20 * i - 1, 2 * i + 1, 0), camera.checkpoints[i].transform);
            Place("respawn2", new Vector3(20 * i + 1, 2 * i + 1, 0), camera.checkpoints[i].transform);
        }
        // The players start on checkpoint 0's respawn points, (-1, 1) and (1, 1).
        player1 = Place("player1", new Vector3(-1, 1, 0), null);
        player2 = Place("player2", new Vector3(1, 1, 0), null);
        MovePlayer1 move1 = player1.AddComponent<MovePlayer1>();
        MovePlayer2 move2 = player2.AddComponent<MovePlayer2>();
        // Status reads the Animator's state name, and the enter and exit commands pass the
        // Collider2D, so both components have to exist on each player.
        move1.myAnimator = player1.AddComponent<Animator>();
        move2.myAnimator = player2.AddComponent<Animator>();
        player1.AddComponent<Collider2D>();
        player2.AddComponent<Collider2D>();

        menuHandler = new GameObject("MenuHandler").AddComponent<MenuHandler>();
        audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Each set is three sources with 1, 1.5 and 2 second clips; only the first genericJump
        // source is handed over, but all three are counted in sounds.
        audioManager.player1Death = Sounds("player1Death");
        audioManager.player1Jump = Sounds("player1Jump");
        audioManager.player1Question = Sounds("player1Question");
        audioManager.player2Death = Sounds("player2Death");
        audioManager.player2Jump = Sounds("player2Jump");
        audioManager.player2Question = Sounds("player2Question");
        audioManager.BumpSounds = Sounds("BumpSounds");
        audioManager.colorChange = Sounds("colorChange");
        audioManager.genericDeath = Sounds("genericDeath");
        audioManager.genericJump = Sounds("genericJump")[0];
        audioManager.maxSounds = 3;

        colorSwitch = new GameObject("ColorController").AddComponent<ColorSwitchManager>();
        colorSwitch.menuHandler = menuHandler;
        colorSwitch.audioManager = audioManager;
        colorSwitch.colorChange = audioManager.colorChange;
        colorSwitch.player1 = move1;
        colorSwitch.player2 = move2;
        colorSwitch.player1StartColor = player1StartColor;
        colorSwitch.player2StartColor = player2StartColor;
        // Per colour, for example red, the fields set are redObjects, movingRedObjects and
        // redBouncePads; a name with no matching field makes GetField return null and the
        // constructor throws.
        foreach (string color in colors1.Concat(colors2))
        {
            platforms[color] = new GameObject(color + " platform");
            movingPlatforms[color] = new GameObject(color + " moving platform").AddComponent<PlatformMovement>();
            bouncePads[color] = new GameObject(color + " bounce pad").AddComponent<BouncePad>();
            // Bounce pads start inactive, so the player loop neither starts nor updates their
            // scripts until something activates them.
            bouncePads[color].gameObject.SetActive(false);
            string capital = char.ToUpper(color[0]) + color.Substring(1);
            Serialize(colorSwitch, color + "Objects", new[] { platforms[color], movingPlatforms[color].gameObject });
            Serialize(colorSwitch, "moving" + capital + "Objects", new[] { movingPlatforms[color] });
            Serialize(colorSwitch, color + "BouncePads", new[] { bouncePads[color] });
        }
        // The sprites' order differs from colors1 and colors2, and both end portals share the same
        // array; Status prints the chosen sprite's name, such as "blue portal".
        Sprite[] portalSprites = new[] { "red", "blue", "yellow", "orange", "purple", "green" }.Select(c => new Sprite { name = c + " portal" }).ToArray();
        colorSwitch.endPortal = new EndPortalColorChanger[2];
        for (int i = 0; i < colorSwitch.endPortal.Length; i++)
        {
            GameObject portal = new GameObject("end portal " + (i + 1));
            colorSwitch.endPortal[i] = portal.AddComponent<EndPortalColorChanger>();
            colorSwitch.endPortal[i].colorPortals = portalSprites;
            colorSwitch.endPortal[i].renderer = portal.AddComponent<SpriteRenderer>();
        }
        colorSwitch.uiCirclePlayer1 = new GameObject("wheel1");
        colorSwitch.uiCirclePlayer2 = new GameObject("wheel2");
        colorSwitch.circle1 = colorSwitch.uiCirclePlayer1.transform;
        colorSwitch.circle2 = colorSwitch.uiCirclePlayer2.transform;
        colorSwitch.duration = 0.5f;

        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        Serialize(gameManager, "player1", player1);
        Serialize(gameManager, "player2", player2);
        gameManager.audioManager = audioManager;
        gameManager.colorController = colorSwitch;
        gameManager.camera = camera;
        gameManager.menuHandler = menuHandler;
        gameManager.player1Particles = new[] { "blue", "red", "yellow" }.Select(c => new GameObject(c + " particles")).ToArray();
        gameManager.player2Particles = new[] { "green", "purple", "orange" }.Select(c => new GameObject(c + " particles")).ToArray();
        // The win screen starts hidden and holds both death texts; Status prints those texts only
        // while it is shown.
        gameManager.winUI = winScreen = new GameObject("win screen");
        gameManager.player1DeathText = Place("player1 death text", new Vector3(), winScreen.transform).AddComponent<Text>();
        gameManager.player2DeathText = Place("player2 death text", new Vector3(), winScreen.transform).AddComponent<Text>();
        winScreen.SetActive(false);
        for (int i = 0; i < endZones.Length; i++)
        {
            // Each end zone lies halfway to the next checkpoint, at (20i + 10, 2i).
            endZones[i] = Place("end zone " + i, new Vector3(20 * i + 10, 2 * i, 0), null).AddComponent<TargetEndZone>();
            endZones[i].gm = gameManager;
        }

        GameObject mixing = new GameObject("AudioMixingManager");
        AudioMixingManager mixingManager = mixing.AddComponent<AudioMixingManager>();
        AudioMixerMiddleMan middleMan = mixing.AddComponent<AudioMixerMiddleMan>();
        middleMan.audioMixingManager = mixingManager;
        mixingManager.AudioMan = audioManager;
        // All four exposed parameters start at 0 dB; AddSlider maps master to MasterVol, and so
        // on.
        mixingManager.SoundMixer = mixer = new AudioMixer("MasterVol", "MusicVol", "EffectsVol", "VoicesVol");
        mixingManager.MasterSlider = AddSlider("master", middleMan.SetMasterLevel);
        mixingManager.MusicSlider = AddSlider("music", middleMan.SetMusicLevel);
        mixingManager.EffectsSlider = AddSlider("effects", middleMan.SetEffectsLevel);
        mixingManager.VoicesSlider = AddSlider("voices", middleMan.SetVoicesLevel);

        // A zero-length frame leaves Time.time at 0 while every active, enabled script gets Start
        // and then one Update.
        PlayerLoop.Frame(0);
    }

    /// <summary>
    /// Transform keeps world positions, so setting the position before parenting leaves the object
    /// exactly where asked; a null parent keeps it at the root.
    /// </summary>
    static GameObject Place(string name, Vector3 position, Transform parent)
    {
        GameObject placed = new GameObject(name);
        placed.transform.position = position;
        placed.transform.SetParent(parent);
        return placed;
    }

    /// <summary>
    /// Sets a field as the scene's saved values would, private ones marked SerializeField included.
    /// </summary>
    static void Serialize(object script, string field, object value)
    {
        // Public and non-public instance fields are both searched, so the same call sets any field
        // a scene would save.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }

    static T Serialized<T>(object script, string field)
    {
        // Only non-public fields are searched, so a public field of that name is not found, and
        // the cast has to match the field's exact type.
        return (T)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    /// <summary>
    /// Three silent clips of different lengths, 1, 1.5 and 2 seconds.
    /// </summary>
    AudioSource[] Sounds(string set)
    {
        AudioSource[] sources = new AudioSource[3];
        for (int i = 0; i < sources.Length; i++)
        {
            // Parented under audioManager, so audioManager must already exist; sources and clips
            // are named set plus index, for example player1Jump2.
            sources[i] = Place(set + i, new Vector3(), audioManager.transform).AddComponent<AudioSource>();
            sources[i].clip = new AudioClip { name = set + i, length = 1 + i * 0.5f };
        }
        sounds.AddRange(sources);
        return sources;
    }

    Slider AddSlider(string name, Action<float> onValueChanged)
    {
        Slider slider = new GameObject(name + " slider").AddComponent<Slider>();
        // The lowest value is kept above zero; the value is set to 1 before the listener is added,
        // so this first change does not reach the mixer, which stays at 0 dB.
        slider.minValue = 0.0001f;
        slider.value = 1;
        slider.onValueChanged.AddListener(onValueChanged);
        return sliders[name] = slider;
    }

    public int Deaths(int player)
    {
        // Reads the game manager's non-public player1Deaths or player2Deaths count.
        return Serialized<int>(gameManager, "player" + player + "Deaths");
    }

    IEnumerable<string> Playing()
    {
        return sounds.Where(s => s.isPlaying).Select(s => s.name);
    }

    /// <summary>
    /// Runs one command as one frame, or as many frames as a wait takes; false for an unknown one,
    /// which changes nothing.
    /// </summary>
    public bool Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        // An argument counts only when the command has exactly two words, so "jump 1 x" gets no
        // player and ends as unknown.
        string argument = words.Length == 2 ? words[1] : "";
        GameObject player = argument == "1" ? player1 : argument == "2" ? player2 : null;
        // The end zone is chosen before the command's frame runs, from the checkpoint the camera
        // is on now.
        TargetEndZone endZone = endZones[camera.currentCheckpoint];
        float seconds = frameLength;
        if ((verb == "1" || verb == "2") && (argument == "left" || argument == "right"))
        {
            // Input is cleared at the end of every frame, so the press is seen for exactly this
            // one frame; left gives axis -1, right +1.
            Input.PressButton("ChangeColour" + verb, argument == "left" ? -1 : 1);
        }
        else if (verb == "fall" && player != null)
        {
            player.transform.position = new Vector3(player.transform.position.x, -100, 0);
        }
        else if ((verb == "enter" || verb == "exit") && player != null)
        {
            // Every script on the current end zone that has the trigger method gets it with the
            // player's collider.
            endZone.gameObject.SendMessage(verb == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", player.GetComponent<Collider2D>());
        }
        else if (verb == "skip" && words.Length == 1)
        {
            endZone.skipForMarkers();
        }
        else if (verb == "jump" && player != null)
        {
            if (player == player1)
            {
                audioManager.playJump1();
            }
            else
            {
                audioManager.playJump2();
            }
        }
        else if (verb == "question" && player != null)
        {
            if (player == player1)
            {
                audioManager.playQuestion1();
            }
            else
            {
                audioManager.playQuestion2();
            }
        }
        else if (verb == "bump" && words.Length == 1)
        {
            audioManager.playBumpSound();
        }
        else if (sliders.ContainsKey(verb) && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        {
            sliders[verb].value = value;
        }
        else if (!(verb == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
        {
            return false;
        }
        // The 0.001 absorbs float error from a quotient lying just over a whole number: one frame
        // by default, wait 0.1 gives 5 frames, wait 2.1 gives 105, and wait 0 or a negative wait
        // gives none.
        for (int frames = (int)Math.Ceiling(seconds / frameLength - 0.001f); frames > 0; frames--)
        {
            PlayerLoop.Frame(frameLength);
        }
        return true;
    }

    /// <summary>
    /// A short status, a line a part, read from the real objects.
    /// </summary>
    public List<string> Status()
    {
        // Program prints only the lines that differ from the previous status, so each line has to
        // change its text whenever its part of the level changes.
        List<string> lines = new List<string>();
        for (int player = 1; player <= 2; player++)
        {
            GameObject playerObject = player == 1 ? player1 : player2;
            GameObject wheel = player == 1 ? colorSwitch.uiCirclePlayer1 : colorSwitch.uiCirclePlayer2;
            // With no sprite on the renderer, the portal shows as "-".
            Sprite portal = colorSwitch.endPortal[player - 1].renderer.sprite;
            lines.Add("player " + player + ": " + (player == 1 ? colorSwitch.player1CurrentColor : colorSwitch.player2CurrentColor)
                + " (animator " + playerObject.GetComponent<Animator>().stateName + "), wheel " + Math.Round(wheel.transform.rotation.eulerAngles.z)
                + ", portal " + (portal == null ? "-" : portal.name) + ", deaths " + Deaths(player) + ", at " + Position(playerObject));
        }
        foreach (string color in colors1.Concat(colors2))
        {
            lines.Add(color + ": platform " + (platforms[color].activeSelf ? "shown" : "hidden") + ", moving platform "
                + (movingPlatforms[color].gameObject.activeSelf ? "shown" : "hidden") + (movingPlatforms[color].canMove ? " and moves" : " and stopped")
                + ", bounce pad " + (bouncePads[color].gameObject.activeSelf ? "on" : "off"));
        }
        // Shows the manager's own count beside the sources that are actually playing, so a
        // mismatch between the two is visible; "none" covers an empty list.
        lines.Add("sounds: " + audioManager.numSoundsPlaying + " counted, playing: " + string.Join(" ", Playing().DefaultIfEmpty("none")));
        lines.Add("checkpoint " + camera.currentCheckpoint + ", camera at " + Position(camera.gameObject) + (menuHandler.isPaused ? ", paused" : ""));
        lines.Add("mixer: " + string.Join(", ", sliders.Keys.Select(name => name + " " + Math.Round(MixerLevel(name), 1) + " dB")));
        if (winScreen.activeSelf)
        {
            foreach (Text text in new[] { gameManager.player1DeathText, gameManager.player2DeathText })
            {
                lines.Add("win screen: \"" + text.text + "\" in " + text.color.r + "," + text.color.g + "," + text.color.b);
            }
        }
        return lines;
    }

    public float MixerLevel(string slider)
    {
        // For example, "effects" reads EffectsVol; an unknown name leaves the level at 0, because
        // the returned flag is ignored.
        mixer.GetFloat(char.ToUpper(slider[0]) + slider.Substring(1) + "Vol", out float level);
        return level;
    }

    static string Position(GameObject gameObject)
    {
        Vector3 position = gameObject.transform.position;
        // Printed with the invariant culture so the output is the same under any locale; z is left
        // out.
        return "(" + position.x.ToString(CultureInfo.InvariantCulture) + ", " + position.y.ToString(CultureInfo.InvariantCulture) + ")";
    }
}
