// The host: does Unity's part for the game's scripts and no more. It builds the scenes as the inspector would
// wire them, runs the frames, turns a player's typed actions into clicks, joystick and scene loads, and prints
// what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds the Game scene object by object, wires each component's fields as the inspector would,
/// and turns one typed line at a time into clicks, joystick input, frames or a printout. Buttons
/// and the UI parts are static, so Build clears them on each load.
/// </summary>
public static class GameScene
{
    /// <summary>Each button's object and what its OnClick calls. Two buttons may share a name on different screens.</summary>
    public static readonly List<(GameObject button, Action click)> Buttons = new List<(GameObject, Action)>();
    /// <summary>
    /// Every part made by UI, kept so that Show can list the ones currently visible.
    /// </summary>
    static readonly List<GameObject> ui = new List<GameObject>();
    /// <summary>
    /// The Image that is set into UIController's private currentHealth field; Show reads its x
    /// scale as the health bar's fill.
    /// </summary>
    static Image healthBar;

    /// <summary>Registers the scenes, loads Game and runs its first frame, as Unity does before the player acts.</summary>
    public static void Begin()
    {
        Engine.Scenes["Game"] = Build;
        // Menu builds nothing, so after a load of Menu the scene holds no objects and Show prints
        // only its first and last lines.
        Engine.Scenes["Menu"] = () => { };
        Engine.Load("Game");
        // Load has already run Awake; this first frame runs every Start and then the first Update,
        // so managers and listeners are ready before the first typed action.
        Engine.RunFrame(1f / 60f);
    }

    static GameObject Body(string name, Vector3 position, Vector3 size, bool trigger, params Type[] types)
    {
        var body = new GameObject(name, types);
        // A type in `types` that is a Collider is reused. Otherwise a BoxCollider is added. Either
        // way its size and trigger flag are set here.
        var collider = body.GetComponent<Collider>() ?? body.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
        body.transform.position = position;
        return body;
    }

    static GameObject UI(string name, GameObject parent = null, bool active = true, Type graphic = null)
    {
        var part = new GameObject(name, typeof(RectTransform), graphic ?? typeof(Image));
        part.transform.SetParent(parent?.transform);
        part.SetActive(active);
        // Parts are recorded in creation order, which is the order Show prints them in.
        ui.Add(part);
        return part;
    }

    static GameObject Button(string name, GameObject parent, Action click)
    {
        var button = UI(name, parent);
        // Act's click takes the first registered button with the name that is active in the
        // hierarchy, so the registration order decides between buttons that share a name.
        Buttons.Add((button, click));
        return button;
    }

    static T Button<T>(string name, GameObject parent, Action<T> click) where T : Component, new()
    {
        T script = null;
        // The lambda reads `script` only when the button is clicked, and by then it holds the
        // added component. The earlier `= null` is needed because a captured local must be
        // definitely assigned.
        script = Button(name, parent, () => click(script)).AddComponent<T>();
        return script;
    }

    /// <summary>
    /// Runs while Engine's woken flag is false, so no Awake fires until the whole scene is wired,
    /// whatever order the components are added in here.
    /// </summary>
    static void Build()
    {
        Buttons.Clear();
        ui.Clear();

        var managers = new GameObject("Managers");
        var game = managers.AddComponent<GameManager>();
        managers.AddComponent<PlayerManager>();
        var face = managers.AddComponent<UIController>();
        managers.AddComponent<PauseManager>();
        managers.AddComponent<TimerManager>().missionTime = 120f;
        var controls = managers.AddComponent<ControlsManager>();
        managers.AddComponent<DataContainer>();
        managers.AddComponent<PlayerData>();
        game.taskController = managers.AddComponent<MissionManager>();
        game.taskController.objectsInMission = Enumerable.Range(1, 15).Select(i => new GameObject("Mission" + i)).ToArray();
        game.botController = managers.AddComponent<BotController>();
        game.pull = managers.AddComponent<MonoPull>();
        managers.AddComponent<Managers>();

        var road = Body("Road", new Vector3(0f, -0.5f, 0f), new Vector3(400f, 1f, 400f), false);
        // Layer 8 is the road's layer; the bot mask on 417 becomes 1 << 8 = 256.
        road.layer = 8;
        var nodes = new[] { new Vector3(-40f, 1f, -40f), new Vector3(-40f, 1f, 40f), new Vector3(40f, 1f, 40f), new Vector3(40f, 1f, -40f) }
            .Select((at, i) => Body("Node" + i, at, new Vector3(2f, 2f, 2f), true, typeof(Waypoint))).ToArray();
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].tag = "Node";
            // Each node lists only the next one, so CarAI's Random.Range(0, 1) always picks index
            // 0. Cars circle Node0 (-40,-40) → Node1 (-40,40) → Node2 (40,40) → Node3 (40,-40) →
            // Node0.
            nodes[i].GetComponent<Waypoint>().possibleNodes = new[] { nodes[(i + 1) % nodes.Length] };
        }

        var bot = Body("BotCar", Vector3.zero, new Vector3(4f, 2f, 6f), true, typeof(NavMeshAgent), typeof(CarAI), typeof(NearCar));
        bot.GetComponent<NavMeshAgent>().speed = 8f;
        // The prefab stays inactive, so it is never woken, FindObjectsOfType skips it, and copies
        // from Instantiate start inactive until MonoPull.Pop activates them.
        bot.SetActive(false);
        game.pull.keys = new[] { "car" };
        game.pull.prefabs = new[] { bot };
        var bots = game.botController;
        bots.setOfBot = new[] { new BotSet { objectWithAllowedLayer = road, keys = new[] { "car" }, density = 1 } };
        bots.layer_mask = 1 << road.layer;
        bots.min_spawn_radius = 30f;
        bots.max_spawn_radius = 60f;
        // 8100 is 90 squared, so the destroy distance is 90, beyond the 60 of the widest spawn
        // ring.
        bots.destroy_radius_sqr = 90f * 90f;
        bots.respawn_cd = 1f;
        bots.max_objects = 5;

        var player = Body("Player", new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), false,
            typeof(CharacterController), typeof(Animator), typeof(AudioSource), typeof(PlayerController), typeof(HijackController));
        player.tag = "Player";
        game.player = player.transform;
        Body("ParkedCar", new Vector3(0f, 1f, 8f), new Vector3(4f, 2f, 6f), true, typeof(NearCar));
        // With yaw 0 the player faces +z, so the water at z -9 lies behind the start and the
        // parked car at z 8 lies ahead.
        Body("Water", new Vector3(0f, 0.5f, -9f), new Vector3(20f, 1f, 4f), true, typeof(LoseTrigger));
        new GameObject("Radio", typeof(AudioSource), typeof(Radio));

        game.policeManager = new GameObject("Police").AddComponent<PoliceManager>();
        game.policeManager.maxNumberOfPolice = new[] { 0, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3 };
        game.policeManager.policeCars = Enumerable.Range(1, 3).Select(i =>
        {
            // Police cars stand at x -20, 0 and 20 (20·i − 40 for i = 1..3) and start inactive, so
            // Show lists none until something activates them.
            var car = Body("PoliceCar" + i, new Vector3(20f * i - 40f, 1f, -20f), new Vector3(2f, 2f, 4f), false, typeof(NavMeshAgent), typeof(PoliceNavMeshController));
            car.GetComponent<PoliceNavMeshController>().target = player.transform;
            car.SetActive(false);
            return car;
        }).ToArray();

        face.buttonsPanel = UI("ButtonsPanel");
        Button<PauseButton>("Pause", face.buttonsPanel, b => b.Pause());
        var settings = UI("Settings", null, false);
        Button<SettingsButton>("Settings", face.buttonsPanel, b => b.Click()).settingsScreen = settings;
        Button<RadioButton>("Radio", face.buttonsPanel, b => b.Click());
        var tutorial = UI("Tutorial", null, false);
        Button<Missin1Button>("Mission1", face.buttonsPanel, b => b.Click()).tutorial = tutorial;
        Button("TutorialDone", tutorial, () => { face.TutorialCompleted(); tutorial.SetActive(false); });
        // This Wheel button sits under the hidden settings screen, so it can only be clicked while
        // settings are shown. The steering "Wheel" on 465 is made with UI, not Button, so clicks
        // never reach it.
        Button<WheelButton>("Wheel", settings, b => b.Click());

        face.playerAvatar = UI("Avatar");
        face.cameraMap = UI("CameraMap", null, true, typeof(RawImage));
        face.map = UI("Map", null, true, typeof(RawImage));
        face.playerJoystick = UI("Joystick");
        face.hijackButton = UI("Hijack");
        // Its parent is null and it starts hidden. HijackController's Update shows it again every
        // frame while the player is in a car.
        face.TakeCar = Button<TakeCarButton>("TakeCar", null, b => b.Click()).gameObject;
        face.TakeCar.SetActive(false);
        face.carControllers = UI("CarControls");
        face.dGearBox = UI("DriveGear", face.carControllers);
        face.rGearBox = UI("ReverseGear", face.carControllers, false);
        face.gas = UI("Gas", face.carControllers);
        face.brake = UI("Brake", face.carControllers);
        // The brake stays active but its graphic is disabled, so Show leaves it out.
        face.brake.GetComponent<Image>().enabled = false;
        // ChangeSteering matches these by object name, so renaming either breaks switching. Arrows
        // is the starting control.
        controls.steeringControls = new[] { UI("Wheel", face.carControllers, false), UI("Arrows", face.carControllers) };
        face.timer = UI("Timer");
        UI("TimerText", face.timer, true, typeof(Text)).GetComponent<Text>().text = "00:00";
        healthBar = UI("HealthBar").GetComponent<Image>();
        // The field is private, so it can only be set by reflection. The name must match
        // UIController's field exactly, or GetField returns null and SetValue throws.
        typeof(UIController).GetField("currentHealth", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(face, healthBar);
        face.loading = UI("Loading", null, false);

        face.pauseScreen = UI("PauseScreen", null, false);
        face.failPanel = UI("FailPanel", null, false);
        face.winScreen = UI("WinScreen", null, false);
        Button<PlayButton>("Play", face.pauseScreen, b => b.Click());
        Button<NextLevelButton>("NextLevel", face.winScreen, b => b.Click());
        foreach (var screen in new[] { face.pauseScreen, face.failPanel, face.winScreen })
        {
            // All three screens get a Restart and a Menu with the same names. Click resolves them
            // by which screen is shown, and the pause screen's come first when several are.
            Button<RestartButton>("Restart", screen, b => b.Click());
            Button("Menu", screen, game.LoadMenu);
        }
    }

    /// <summary>One typed action; returns what it prints.</summary>
    public static string Act(string line)
    {
        // Repeated spaces collapse, so an empty or blank line yields no words and hits `case
        // null`.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes "0.5" parse the same on any system locale. Bad numbers throw
        // FormatException, which is caught below.
        float Number(int i) => float.Parse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                // The `when` guards check the word count. A known verb with the wrong count falls
                // to default and is reported as unknown.
                case "click" when words.Length == 2:
                    var shown = Buttons.FirstOrDefault(b => b.button.name == words[1] && b.button.activeInHierarchy);
                    if (shown.button == null) return $"no button {words[1]} is shown\n";
                    shown.click();
                    return "";
                case "stick" when words.Length == 3:
                    CrossPlatformInputManager.SetAxis("Horizontal", Number(1));
                    CrossPlatformInputManager.SetAxis("Vertical", Number(2));
                    return "";
                case "run" when words.Length == 2:
                    // Seconds become 60 fps frames. "run 2.5" → Round(150) = 150 frames; "run
                    // 0.005" → Round(0.3) = 0 frames; a negative number runs none.
                    for (int i = (int)Math.Round(Number(1) * 60f); i > 0; i--) Engine.RunFrame(1f / 60f);
                    return "";
                case "hit" when words.Length == 2:
                    // "hit 10" passes −10, so the amount is damage.
                    Managers.Player.ChangeHealth(-Number(1));
                    return "";
                case "win" when words.Length == 1:
                    Managers.Interface.WinScreen();
                    return "";
                case "show" when words.Length == 1:
                    return Show();
                default:
                    return $"unknown action: {line}\n";
            }
        }
        catch (FormatException)
        {
            return $"not a number in: {line}\n";
        }
    }

    static string Show()
    {
        // The invariant formatting keeps decimal points as dots in the time scale and positions.
        var screen = FormattableString.Invariant($"scene {Engine.Scene}, saved level {PlayerPrefs.GetInt("LevelCurrent")}, time scale {Time.timeScale}\n");
        if (Engine.Scene == "Game")
        {
            var player = Managers.Game.player;
            var walk = player.GetComponent<Animator>().GetBool("Walk");
            var inCar = Managers.Player.status == PlayerManager.playerState.inCar;
            // Every part in `ui` was made with a Graphic (an Image unless another was given), so
            // GetComponent<Graphic>() finds one. The prefab and inactive police are skipped by
            // FindObjectsOfType, so the counts cover only live objects.
            screen += "shown: " + string.Join(" ", ui.Where(o => o.activeInHierarchy && o.GetComponent<Graphic>().enabled).Select(o => o.name)) + "\n"
                + FormattableString.Invariant($"timer {Managers.Interface.timer.GetComponentInChildren<Text>().text}, health bar x {healthBar.rectTransform.localScale.x:0.##}\n")
                + FormattableString.Invariant($"player at {player.position}, yaw {player.eulerAngles.y:0.#}, {(walk ? "walk" : "idle")}, {(inCar ? "in a car" : "on foot")}\n")
                + "police: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<PoliceNavMeshController>().Select(p => $"{p.gameObject.name} speed {p.GetComponent<NavMeshAgent>().speed}")) + "\n"
                + $"bots spawned {UnityEngine.Object.FindObjectsOfType<CarAI>().Length}\n";
        }
        // The ad count is printed in either scene.
        return screen + $"ads asked for {MIBEVO_Show.Instance.asked}\n";
    }
}

public static class Program
{
    public static void Main()
    {
        GameScene.Begin();
        // Reads actions until end of input and prints each one's result.
        string line;
        while ((line = Console.ReadLine()) != null) Console.Write(GameScene.Act(line));
    }
}
