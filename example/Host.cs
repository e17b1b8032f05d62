// The host's part, as the Unity editor's scenes and prefabs and the player would do it: builds the
// splash and game scenes, runs frames, turns typed commands into input and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    // The values the scenes hold, chosen once.
    const float FrameTime = 0.02f, BannerTime = 2, CheckTime = 30, Torque = 5, PickupSpeed = 4, SpeedRoll = 0.5f;
    /// <summary>
    /// These are the collider box sizes given to Trigger. Engine's Overlap compares doubled centre
    /// distances with the summed sizes, so a car (depth 4) and a pickup (depth 1) touch when their
    /// centres are less than 2.5 apart on z.
    /// </summary>
    static readonly Vector3 CarSize = new Vector3(2, 1, 4), PickupSize = new Vector3(1, 1, 1);
    /// <summary>
    /// Each pattern gives the x lanes for enemies and for pickups, all drawn from -2.5, 0 and 2.5.
    /// LevelManager receives them as callArray.
    /// </summary>
    static readonly CallArray[] Patterns =
    {
        new CallArray { enemy_position = new[] { -2.5f }, addcall_position = new[] { 2.5f } },
        new CallArray { enemy_position = new[] { 0f }, addcall_position = new[] { -2.5f } },
        new CallArray { enemy_position = new[] { 2.5f }, addcall_position = new[] { 0f } },
        new CallArray { enemy_position = new[] { -2.5f, 2.5f }, addcall_position = new[] { 0f } },
    };

    /// <summary>
    /// The screen size, platform and prefs file are set before LoadLevel(0), because LoadLevel
    /// builds the splash scene and sends Awake at once.
    /// </summary>
    public static void Start(int width, int height, RuntimePlatform platform, string prefs)
    {
        Screen.width = width;
        Screen.height = height;
        Application.platform = platform;
        PlayerPrefs.Open(prefs);
        // Index 0 builds the splash and index 1 builds the game, so a load of level 1 builds the
        // game scene.
        Engine.scenes = new Action[] { Splash, Game };
        Engine.LoadLevel(0);
    }

    static void Splash()
    {
        var loader = Scene<PreLoader>("PreLoader");
        loader.bannerTime = BannerTime;
        loader.banner = loader.gameObject.AddComponent<GUITexture>();
    }

    static void Game()
    {
        Scene<Camera>("Main Camera");
        Scene<Main>("Main");
        var gui = Scene<GUIManager>("GUI");
        // Each GUITexture or GUIText field of GUIManager gets its own child object named after the
        // field. Show prints those field names.
        foreach (FieldInfo field in Elements())
        {
            var element = new GameObject(field.Name);
            element.transform.parent = gui.transform;
            // The field is filled while the scene is built, so it is already set when LoadLevel
            // sends Awake afterwards.
            field.SetValue(gui, element.AddComponent(field.FieldType));
            Engine.Add(element);
        }
        Scene<InputManager>("Input");
        Scene<Preferences>("Preferences");
        var sound = Scene<SoundManager>("Sound");
        sound.Menu = sound.gameObject.AddComponent<AudioSource>();
        sound.Level = sound.gameObject.AddComponent<AudioSource>();
        var level = Scene<LevelManager>("LevelManager");
        // The prefabs are never passed to Engine.Add, so they stay out of the scene: they get no
        // Update and FindObjectsOfType does not return them. Only clones made by
        // Object.Instantiate join the scene.
        level.player = PlayerPrefab();
        level.enemys = new[] { EnemyPrefab("Car A"), EnemyPrefab("Car B") };
        level.add_clock = Pickup("Clock");
        level.add_coin = Pickup("Coin");
        level.add_sack = Pickup("Sack");
        level.callArray = Patterns;
        var road = Scene<Road>("Road");
        road.mesh = road.gameObject.AddComponent<MeshRenderer>();
        road.mesh.material = new Material();
        road.speedRoll = SpeedRoll;
    }

    /// <summary>
    /// Every root scene object goes through here, so Engine's object list holds it before LoadLevel
    /// sends Awake.
    /// </summary>
    static T Scene<T>(string name) where T : Component
    {
        var obj = new GameObject(name);
        Engine.Add(obj);
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// Show calls this too, so the screen lists the elements in the same order in which Game
    /// created them.
    /// </summary>
    static FieldInfo[] Elements() => typeof(GUIManager).GetFields()
        .Where(f => f.FieldType == typeof(GUITexture) || f.FieldType == typeof(GUIText)).ToArray();

    static GameObject PlayerPrefab()
    {
        var root = new GameObject("Player");
        var player = root.AddComponent<Player>();
        player.controller = root.AddComponent<CharacterController>();
        player.motor_sound = root.AddComponent<AudioSource>();
        player.CheckTime = CheckTime;
        player.torqueAcceleration = Torque;
        // The collider sits on a child, and Frame sends OnTriggerEnter only to scripts on the
        // collider's own object. For that reason the scanner is added to the child and given a
        // link back to the Player.
        Trigger(root, "Player", CarSize).gameObject.AddComponent<PlayerHitScanner>().player = player;
        return root;
    }

    static GameObject EnemyPrefab(string name)
    {
        var root = new GameObject(name);
        var enemy = root.AddComponent<Enemy>();
        enemy.controller = root.AddComponent<CharacterController>();
        enemy.normal = root.AddComponent<MeshRenderer>();
        enemy.crashed = root.AddComponent<MeshRenderer>();
        // Frame skips disabled colliders, so turning collisor off stops further hits from this
        // car.
        enemy.collisor = Trigger(root, "Enemy", CarSize);
        return root;
    }

    /// <summary>
    /// The tag is also the object's name. Clones keep that name, which is how Show and the tests
    /// tell Clock, Coin and Sack apart.
    /// </summary>
    static GameObject Pickup(string tag)
    {
        var root = new GameObject(tag);
        var pickup = root.AddComponent<PowerUp>();
        pickup.controller = root.AddComponent<CharacterController>();
        pickup.speedAcceleration = PickupSpeed;
        Trigger(root, tag, PickupSize);
        return root;
    }

    // A tagged child with the collider.
    static Collider Trigger(GameObject root, string tag, Vector3 size)
    {
        // When another collider overlaps this one, its script receives this Collider and can read
        // the child's tag.
        var child = new GameObject(tag) { tag = tag };
        child.transform.parent = root.transform;
        var collider = child.AddComponent<Collider>();
        collider.size = size;
        return collider;
    }

    /// <summary>wait S, tap X Y, touch X Y, press KEY, release KEY, tilt X.</summary>
    public static void Do(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm, and a blank line returns without
        // running a frame.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        switch (word[0])
        {
            case "wait":
                // The frame count is S divided by 0.02 and rounded, so "wait 0.5" runs 25 frames
                // and "wait 2.1" runs 105. A zero or negative S runs none.
                for (int frames = (int)Math.Round(Number(word[1]) / FrameTime); frames > 0; frames--)
                    Engine.Frame(FrameTime);
                return;
            case "tap":
                // The frame below sees mouseDown. Input.EndFrame then clears it, while
                // mousePosition keeps its value.
                Input.mouseDown = true;
                Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0);
                break;
            case "touch":
                // The touch list is replaced with one Began touch that lives only through the
                // frame below.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(word[1]), Number(word[2])) } };
                break;
            case "press":
                // Enum.Parse throws on a name outside KeyCode. The key shows as down only in the
                // frame below, since EndFrame empties keysDown.
                Input.keysDown.Add(Enum.Parse<KeyCode>(word[1]));
                break;
            case "release":
                Input.keysUp.Add(Enum.Parse<KeyCode>(word[1]));
                break;
            case "tilt":
                // No frame runs here, and EndFrame leaves acceleration alone, so the tilt holds
                // until the next tilt command.
                Input.acceleration = new Vector3(Number(word[1]), 0, 0);
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Each input command ends with exactly one frame so that the scripts' Update sees the edge
        // before it is cleared.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>What the screen shows, as a few lines of text.</summary>
    public static string Show()
    {
        var loader = Object.FindObjectOfType<PreLoader>();
        // LoadLevel clears every object, so a PreLoader is found only while the splash scene is
        // up. For example, J1 expects "splash: banner (-1, -1, 642, 962) shown".
        if (loader) return "splash: banner " + loader.banner.pixelInset + (loader.banner.enabled ? " shown" : "");

        var screen = new StringBuilder($"Main {Main.Instance.mainstate}, LevelManager {LevelManager.Instance.levelstate}\nshown:");
        foreach (FieldInfo field in Elements())
            if (field.GetValue(GUIManager.Instance) is Component element && element.enabled)
                screen.Append(" " + field.Name + (element is GUIText text ? $" \"{text.text}\"" : ""));
        var player = Object.FindObjectOfType<Player>();
        if (player)
            screen.Append(FormattableString.Invariant($"\nplayer x {player.transform.position.x:0.00}, coins {player.Coins}, time {player.CheckTime:0.00}"));
        // Enemies are listed first, then pickups, each as its clone's name and position.
        foreach (Component part in Object.FindObjectsOfType<Enemy>().Concat<Component>(Object.FindObjectsOfType<PowerUp>()))
            screen.Append($"\n{part.gameObject.name} {part.transform.position}");
        screen.Append("\nroad offset " + Object.FindObjectOfType<Road>().mesh.material.mainTextureOffset);
        // This is always the last line, and J13 reads it as the list of playing sounds.
        screen.Append("\nplaying:" + (SoundManager.Instance.Menu.isPlaying ? " Menu" : "") + (SoundManager.Instance.Level.isPlaying ? " Level" : "")
            + (player && player.motor_sound.isPlaying ? " motor" : ""));
        return screen.ToString();
    }
}
