// The start: does the host's part. It builds the scenes that the scripts name from their real
// classes, runs the frames, and turns typed lines into held input, button clicks and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Start builds and prints the main menu before any input is read; the loop then treats each line
// as one command. It stops at end of input, or once a quitting button has set hasQuit.
Host.Start();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
    Host.Run(line);

public static class Host
{
    // A new game: the engine's state as at a start, and the main menu loaded.
    public static void Start()
    {
        // The invariant culture makes float.TryParse accept a dot as the decimal separator and
        // makes printed numbers such as 0.25 use dots, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Time scale, input and the quit flag are static and outlive an earlier game, so these
        // resets let Start run again, as each test does, without carrying over a pause or a held
        // axis.
        Time.timeScale = 1;
        Input.ResetInputAxes();
        Application.hasQuit = false;
        // The builder must be set before any scene is requested, because EndFrame calls it to
        // create the requested scene's objects.
        SceneManager.builder = Build;
        // LoadScene only records the request. The EndFrame below builds MainMenu and runs Start on
        // its scripts, so the state printed afterwards already reflects them.
        SceneManager.LoadScene("MainMenu");
        SceneManager.EndFrame();
        Console.WriteLine(State());
    }

    // One typed command, then the scene's state, or one error line that changes nothing.
    public static void Run(string line)
    {
        // Runs of spaces count as one separator. An empty line gives no words, so Apply's switch
        // sees null and answers with the cannot-read error.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Apply returns null when the command took effect, and the scene's state is printed then;
        // otherwise only its error line is printed.
        Console.WriteLine(Apply(words) ?? State());
    }

    // The methods that a button can call: the script's own public ones.
    const BindingFlags Button = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Returns null on success or an error line. Each malformed case breaks out of the switch to
    /// the shared cannot-read error at the end.
    /// </summary>
    static string Apply(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            // The value stays held across frames until it is typed again. A button counts as down
            // only in the first frame its value is above 0, so "Jump 1; frames; frames" presses
            // once.
            case "Horizontal": case "Jump": case "Cancel": case "Submit":
                if (words.Length != 2 || !float.TryParse(words[1], out float value))
                    break;
                Input.SetAxis(words[0], value);
                return null;
            case "frames":
                // With no count one frame runs, and "frames 15" runs fifteen. A count that fails
                // to parse, or an extra word, falls to the read error; a zero or negative count
                // runs no frame but still prints the state.
                int frames = 1;
                if (words.Length > 2 || words.Length == 2 && !int.TryParse(words[1], out frames))
                    break;
                for (int i = 0; i < frames; i++)
                    SceneManager.RunFrame();
                return null;
            // The when guards mean a click, touch, leave or place with the wrong number of words
            // matches no case and falls to the read error.
            case "click" when words.Length == 2:
                // A UI button: the public method of that name on the scene's script that has it.
                MonoBehaviour script = SceneManager.objects.Select(o => o.GetComponent<MonoBehaviour>()).FirstOrDefault(s => s?.GetType().GetMethod(words[1], Button) != null);
                if (script == null)
                    return "error: no button here calls " + words[1];
                // The method runs outside any frame, so EndFrame follows to drop destroyed objects
                // and load any scene it requested, such as Game after LoadGameScene.
                script.GetType().GetMethod(words[1], Button).Invoke(script, null);
                SceneManager.EndFrame();
                return null;
            case "touch" when words.Length == 2:
                return Contact("Enter", words[1]);
            case "leave" when words.Length == 2:
                return Contact("Exit", words[1]);
            // Moves the object at once, without running a frame; later frames and contacts see the
            // new place, as in "place Astronaut 3 -10".
            case "place" when words.Length == 4:
                if (!float.TryParse(words[2], out float x) || !float.TryParse(words[3], out float y))
                    break;
                // Checked first so that an unknown name gives an error line instead of a null
                // reference.
                if (Find(words[1]) == null)
                    return "error: no " + words[1] + " in this scene";
                Find(words[1]).transform.position = new Vector3(x, y);
                return null;
        }
        // Every unrecognised or malformed command ends here, echoed with its words rejoined by
        // single spaces.
        return "error: cannot read \"" + string.Join(" ", words) + "\"";
    }

    // The physics engine's part: when either collider is a trigger both objects get the trigger
    // message with the other's collider, else the collision message; the frame's end follows.
    static string Contact(string phase, string name)
    {
        // The Astronaut is always one side of the contact; if both objects are absent, the missing
        // Astronaut is the one reported.
        Collider2D mine = Find("Astronaut")?.GetComponent<Collider2D>(), theirs = Find(name)?.GetComponent<Collider2D>();
        if (mine == null || theirs == null)
            return "error: no " + (mine == null ? "Astronaut" : name) + " to touch in this scene";
        // One trigger is enough: touching a trigger part with the solid astronaut sends
        // OnTriggerEnter2D to both objects.
        bool trigger = mine.isTrigger || theirs.isTrigger;
        mine.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? theirs : new Collision2D { collider = theirs });
        theirs.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? mine : new Collision2D { collider = mine });
        // This EndFrame removes objects that the handlers destroyed, such as a collected part, so
        // a second touch of it finds nothing.
        SceneManager.EndFrame();
        return null;
    }

    /// <summary>
    /// The summary reads objects by name, so the scene must still hold the objects Build created
    /// under those names.
    /// </summary>
    static string State()
    {
        switch (SceneManager.sceneName)
        {
            case "MainMenu":
                return $"MainMenu: menu panel {Shown("MenuPanel")}, about panel {Shown("AboutPanel")}";
            case "Game":
                Astro astro = Find("Astronaut").GetComponent<Astro>();
                GameObject alien = Find("Alien");
                return $"Game: astronaut at {At(astro.transform.position)}, velocity {At(astro.GetComponent<Rigidbody2D>().velocity)}, facing {(astro.GetComponent<SpriteRenderer>().flipX ? "left" : "right")}, jumping {astro.isJumping}, walking sound {astro.walkSource.isPlaying}"
                    + $" | {astro.txtCounter.text} | hints: tutorial {Alpha("TutorialText")}, return {Alpha("ReturnText")}, checkpoint {Alpha("CheckpointText")}"
                    + $" | alien at {At(alien.transform.position)}, facing {(alien.GetComponent<SpriteRenderer>().flipX ? "right" : "left")}"
                    + $" | time scale {Time.timeScale}, pause panel {Shown("PausePanel")}"
                    + $" | ship outline {Shown("ShipOutline")}, text \"{Find("ShipText").GetComponent<TextMeshProUGUI>().text}\", sprite {Find("ShipOutline").GetComponent<SpriteRenderer>().sprite.name}";
            // A scene without a summary, such as End, prints only its name.
            default:
                return SceneManager.sceneName;
        }
    }

    static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name);

    static string Shown(string name) => Find(name).activeSelf ? "shown" : "hidden";

    /// <summary>
    /// Prints at most two decimals and no trailing zeros, e.g. 10.0333 prints as 10.03 and 8.0 as
    /// 8.
    /// </summary>
    static string At(Vector3 position) => $"({position.x:0.##}, {position.y:0.##})";

    static string Alpha(string name) => Find(name).GetComponent<TextMeshProUGUI>().color.a.ToString("0.##");

    // Builds the scene of that name as the editor saved it: the scripts' links and plain values,
    // the private serialized fields through reflection; sprites and clips are blank, with a name.
    static void Build(string scene)
    {
        // EndFrame clears the object list before calling this, and each new GameObject adds itself
        // to that list. Panels and texts that only a field refers to therefore become scene
        // objects too.
        switch (scene)
        {
            case "MainMenu":
                Set(new GameObject("MainMenu").AddComponent<MainMenuHandler>(), ("gameScene", "Game"), ("menuPanel", new GameObject("MenuPanel")), ("aboutPanel", new GameObject("AboutPanel")));
                break;
            case "Game":
                // Astro's Start runs only when EndFrame calls StartScripts after this build, so
                // its fields and components are all set before then.
                GameObject player = Thing("Astronaut", "Player", 0, 0, false);
                player.AddComponent<Rigidbody2D>();
                player.AddComponent<Animator>();
                player.AddComponent<SpriteRenderer>();
                Astro astro = player.AddComponent<Astro>();
                // These values show up directly as the velocities in the tests: (-5, 0) walking
                // left and (0, 8) after a jump.
                astro.speed = 5;
                astro.jumpForce = 8;
                astro.hurtSoundVolume = astro.jumpSoundVolume = astro.collectSoundVolume = 1;
                astro.endSceneName = "End";
                astro.spawnPoint = new GameObject("SpawnPoint");
                astro.txtCounter = new GameObject("Counter").AddComponent<Text>();
                // The object gets two AudioSources, and GetComponent would return only the first,
                // so each source is held in its own field.
                astro.walkSource = player.AddComponent<AudioSource>();
                astro.walkSource.clip = new AudioClip { name = "Walk" };
                astro.sfxSource = player.AddComponent<AudioSource>();
                astro.hurtSound = new AudioClip { name = "Hurt" };
                astro.jumpSound = new AudioClip { name = "Jump" };
                astro.collectSound = new AudioClip { name = "Collect" };
                Thing("Ground", "Ground", 0, -1, false);
                Thing("KillZone", "KillZone", 0, -8, false);
                // The alien starts at x 10 with speed 2; at 1/60 s per frame, 60 frames move it 2
                // units, to x 8.
                GameObject alien = Thing("Alien", "Enemy", 10, 0, false);
                alien.AddComponent<AudioSource>().clip = new AudioClip { name = "Growl" };
                alien.AddComponent<SpriteRenderer>();
                Aliens aliens = alien.AddComponent<Aliens>();
                aliens.Player = player.transform;
                aliens.Speed = 2;
                // Seven trigger parts are placed at x 5, 10, ..., 35 and y 1; after Part2 is
                // collected, the tests see the astronaut respawn at its place, (10, 1).
                for (int i = 1; i <= 7; i++)
                    Thing("Part" + i, "Parts", 5 * i, 1, true).AddComponent<Parts>();
                astro.instructionUI = new GameObject("InstructionUI").AddComponent<InstructionUI>();
                // Lengths are in seconds. At 60 frames per second, 30 frames reach half of the
                // one-second tutorial fade-in, the alpha 0.5 the tests read.
                Set(astro.instructionUI, ("tutorialFadeInLength", 1f), ("tutorialShowLength", 3f), ("tutorialFadeOutLength", 1f),
                    ("returnFadeInlength", 1f), ("returnShowLength", 3f), ("returnFadeOutLength", 1f),
                    ("checkpointFadeInlength", 0.5f), ("checkpointShowLength", 2f), ("checkpointFadeOutLength", 0.5f),
                    ("tutorialText", Hint("TutorialText")), ("returnText", Hint("ReturnText")), ("checkpointText", Hint("CheckpointText")));
                SpriteRenderer outline = new GameObject("ShipOutline").AddComponent<SpriteRenderer>();
                // There are four stage sprites, Ship0 to Ship3; the outline starts on Ship0.
                Sprite[] repairStages = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Ship" + i }).ToArray();
                outline.sprite = repairStages[0];
                Set(Thing("Ship", "Untagged", -5, 0, true).AddComponent<ShipRepair>(), ("notReadyText", "Collect all 7 parts first"),
                    ("repairText", "Press Submit to repair"), ("escapeText", "Press Submit to escape"), ("shipOutline", outline),
                    ("shipText", Hint("ShipText")), ("endSceneName", "End"), ("repairStages", repairStages), ("player", astro));
                Set(new GameObject("PauseMenu").AddComponent<PauseMenuHandler>(), ("menuName", "MainMenu"), ("pausePanel", new GameObject("PausePanel")));
                break;
            case "End":
                Set(new GameObject("EndScreen").AddComponent<EndSceneHandler>(), ("menuName", "MainMenu"));
                break;
        }
    }

    // An object with its tag, place and collider.
    static GameObject Thing(string name, string tag, float x, float y, bool trigger)
    {
        // Each thing gets exactly one Collider2D, and its isTrigger decides which kind of message
        // Contact sends.
        GameObject thing = new GameObject(name) { tag = tag };
        thing.transform.position = new Vector3(x, y);
        thing.AddComponent<Collider2D>().isTrigger = trigger;
        return thing;
    }

    /// <summary>
    /// A new hint's color is the default, all zero, so its alpha prints as 0 until a fade sets it.
    /// </summary>
    static TextMeshProUGUI Hint(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Each name is looked up as a private instance field declared on the script's own type.
    /// SetValue needs a value of the field's type, hence 1f rather than 1 for float fields.
    /// </summary>
    static void Set(object script, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
