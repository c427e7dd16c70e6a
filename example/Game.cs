/*
 * Does the engine's part of starting the game: builds the three scenes in code with blank
 * placeholder art, reads lines "KEY [SECONDS]" from standard input, holds that key for the seconds
 * given (one press when none) in frames of 0.02 s, and after each line prints the scene's index,
 * each active Text and the sprite of each active Image that has one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Length of every engine step the example runs, in seconds; at 0.02, one second of a command
    /// is 50 frames.
    /// </summary>
    public const float Frame = 0.02f;

    /// <summary>
    /// First words of an input line that hold a key. Any other word but "wait" is reported as
    /// unknown and runs no frame, though the scene is still printed after it.
    /// </summary>
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["space"] = KeyCode.Space, ["ctrl"] = KeyCode.LeftControl, ["enter"] = KeyCode.Return,
        ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
    };

    static void Main()
    {
        // Builders must be registered before the first Load, because Load only builds an index it
        // finds in Engine.Scenes and otherwise leaves the scene empty.
        Register();
        Engine.Load(0);
        // The menu is printed once before any input, so the first block of output shows scene 0
        // before any frame has run.
        Show();
        string line;
        // The loop ends at the end of standard input, or once Application.Quit has set HasQuit
        // during a frame.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Removing empty entries makes repeated spaces harmless and skips blank lines; words
            // after the second are ignored.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The invariant culture makes "1.5" parse the same on every locale. With no second
            // word the time is 0, which Run and Hold turn into one frame.
            float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0f;
            if (words[0] == "wait")
                Run(seconds);
            else if (Keys.TryGetValue(words[0], out KeyCode key))
                Hold(key, seconds);
            else
                Console.WriteLine("unknown key: " + words[0]);
            Show();
        }
    }

    /// <summary>
    /// Only components on active objects in the scene are found, so inactive templates and prefabs
    /// never print. An Image is listed only once it has a sprite, while each Text is listed even
    /// when its text is empty.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.SceneIndex);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
            if (image.sprite != null)
                Console.WriteLine("  " + image.gameObject.name + ": " + image.sprite.name);
    }

    /// <summary>
    /// Build index 0 is the menu, 1 the round and 2 the end screen; a scene change through
    /// SceneManager.LoadScene also picks its builder from this table.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Round;
        Engine.Scenes[2] = End;
    }

    /// <summary>Runs frames for that many seconds, at least one.</summary>
    public static void Run(float seconds)
    {
        // The count is seconds / Frame rounded, with a floor of one. 0.5 s gives 25 frames. 0.01 s
        // gives 0.5, which Math.Round takes to 0 by rounding to even, so it still runs one frame.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Frame)); i > 0; i--)
            Engine.Step(Frame);
    }

    /// <summary>Holds the key for that many seconds (with 0, one frame: a press), then runs the frame it is released in.</summary>
    public static void Hold(KeyCode key, float seconds)
    {
        // A key that goes down is marked pressed, so GetButtonDown is true only in the first frame
        // run below.
        Input.SetKey(key, true);
        Run(seconds);
        // Releasing runs one extra frame, so "space 1" takes 51 frames, and scripts see GetButton
        // turn false in the last one.
        Input.SetKey(key, false);
        Engine.Step(Frame);
    }

    /// <summary>
    /// Places the object on the ground plane y = 0 at (x, z); the default tag equals a new
    /// GameObject's own default.
    /// </summary>
    static GameObject Make(string name, float x, float z, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, 0f, z);
        return gameObject;
    }

    /// <summary>
    /// Each helper builds a fresh object, which the GameObject constructor already adds to the
    /// scene being built.
    /// </summary>
    static Text Label(string name, string text = "") { Text label = new GameObject(name).AddComponent<Text>(); label.text = text; return label; }

    static Image Picture(string name) => new GameObject(name).AddComponent<Image>();

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// One object can hold several spheres, as the chaser and the teacher do; Physics never pairs
    /// two colliders of the same object.
    /// </summary>
    static Collider Sphere(GameObject gameObject, float radius, bool isTrigger)
    {
        Collider collider = gameObject.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    static void Menu()
    {
        GameObject start = Label("Start", "Start").gameObject, quit = Label("Quit", "Quit").gameObject;
        start.AddComponent<Button>();
        quit.AddComponent<Button>();
        // AddComponent sends Awake at once, before the fields below are assigned. They are all in
        // place by Start, which runs at the first Step.
        LevelManager menu = new GameObject("Main menu").AddComponent<LevelManager>();
        menu.MainMenu = new[] { start, quit };
        // The Tutorial image starts with no sprite, so it is not printed until one is assigned to
        // it.
        menu.image = Picture("Tutorial");
        menu.sprites = new Sprite { name = "tutorial sprite" };
    }

    static void Round()
    {
        GameObject player = Make("Player", 0f, 0f, "Player");
        player.AddComponent<Rigidbody>();
        Sphere(player, 0.5f, false);
        player.AddComponent<Animator>();
        Player script = player.AddComponent<Player>();
        script.playerAudioSource = player.AddComponent<AudioSource>();
        script.sneezeSound = Clip("sneeze");
        script.splatterSound = Clip("splatter");
        script.sneezeMeterText = Label("Sneeze meter");
        // Prefabs stay outside the scene, so their tag and trigger sphere of radius 1.5 act only
        // on copies made by Instantiate, which copies both.
        script.particle1 = Engine.Prefab("Sneeze particles 1");
        script.particle2 = Engine.Prefab("Sneeze particles 2");
        foreach (GameObject particle in new[] { script.particle1, script.particle2 })
        {
            particle.tag = "Sneeze";
            Sphere(particle, 1.5f, true);
        }

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0f, 6f, -8f);
        camera.AddComponent<AudioSource>().clip = Clip("camera");
        camera.AddComponent<CameraController>().player = player;

        GameObject hud = new GameObject("HUD");
        HealthUI health = hud.AddComponent<HealthUI>();
        health.healthBar = Picture("Health bar");
        health.healthText = Label("Health");
        health.infected = Label("Infected");
        Timer timer = hud.AddComponent<Timer>();
        timer.timerWheel = Picture("Timer wheel");
        timer.timerText = Label("Timer");
        SneezeCooldown cooldown = hud.AddComponent<SneezeCooldown>();
        cooldown.cooldown = Picture("Sneeze cooldown");
        cooldown.status = Label("Sneeze status");

        // All four patrol templates share this one array of square corners: (5,5), (9,5), (9,9)
        // and (5,9).
        Transform[] points = { Make("Point", 5f, 5f).transform, Make("Point", 9f, 5f).transform, Make("Point", 9f, 9f).transform, Make("Point", 5f, 9f).transform };
        GameObject[] templates = new GameObject[4];
        for (int i = 0; i < templates.Length; i++)
        {
            // Template i starts on point i.
            templates[i] = Make("Bully " + i, points[i].position.x, points[i].position.z, "Bully");
            templates[i].AddComponent<NavMeshAgent>();
            Sphere(templates[i], 0.5f, false);
            templates[i].AddComponent<Animator>();
            templates[i].AddComponent<AudioSource>();
            Patrol patrol = templates[i].AddComponent<Patrol>();
            patrol.points = points;
            patrol.bullyReactionSound = Clip("reaction");
            patrol.bullyPunchSound = Clip("punch");
            // Awake already ran while the template was active. Once inactive, the frame loop and
            // physics skip it, but it stays in the scene for the spawner.
            templates[i].SetActive(false);
        }
        // The name "_bully" has to match the field in BullyController; if GetField finds no such
        // field it returns null, and SetValue then throws.
        BullyController spawner = new GameObject("Bully spawner").AddComponent<BullyController>();
        // The engine fills this private serialized field from the scene, so the example does too.
        typeof(BullyController).GetField("_bully", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawner, templates);

        GameObject chaser = Make("Chasing bully", -6f, -6f, "Bully");
        // Speed 2 replaces the agent default of 3.5. The 4-radius trigger meets the player's 0.5
        // sphere when they are under 4.5 apart, and the chaser starts about 8.49 away, outside
        // that range.
        chaser.AddComponent<NavMeshAgent>().speed = 2f;
        Sphere(chaser, 0.5f, false);
        Sphere(chaser, 4f, true);
        Bully bully = chaser.AddComponent<Bully>();
        bully.player = player;
        // The first target is the chaser's own starting point.
        bully.bullyTargets = new[] { Make("Target", -6f, -6f).transform, Make("Target", -10f, -6f).transform, Make("Target", -10f, -10f).transform };

        GameObject teacher = Make("Teacher", 0f, -4f);
        teacher.AddComponent<NavMeshAgent>();
        Sphere(teacher, 0.5f, false);
        // The player starts at the origin, 4 from the teacher, which is outside the 3.5 at which
        // this trigger meets the player's sphere.
        Sphere(teacher, 3f, true);
        teacher.AddComponent<Animator>();
        teacher.AddComponent<Teacher>().player = player;
    }

    static void End()
    {
        GameObject button = Label("Restart", "Restart").gameObject;
        button.AddComponent<Button>();
        GameObject screen = new GameObject("End screen");
        screen.AddComponent<AudioSource>();
        Restart restart = screen.AddComponent<Restart>();
        restart.MainMenu = new[] { button };
        restart._score = Label("Result");
        restart.winClip = Clip("win");
        restart.loseClip = Clip("lose");
    }
}
