// The start: a console program doing the Unity player's part. It builds the two scenes in code, sets the scripts'
// fields as Unity's inspector would, runs the frames, and turns typed commands into aiming, mouse and button clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    static PickupHand hand;
    static Transform water;

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        Engine.Reset();
        Engine.buildScene = Build;
        SceneManager.LoadScene(0);
    }

    public static string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        bool Numbers() => words.Skip(1).All(word => float.TryParse(word, CultureInfo.InvariantCulture, out _));
        switch (words.FirstOrDefault())
        {
            case "aim" when hand != null && words.Length == 4 && Numbers():
                var look = (new Vector3(Number(1), Number(2), Number(3)) - hand.transform.position).normalized;
                hand.transform.eulerAngles = new Vector3(-MathF.Asin(look.y), MathF.Atan2(look.x, look.z), 0) * (180 / MathF.PI);
                break;
            case "left":
            case "right":
                Input.pressedButton = words[0] == "left" ? 0 : 1;
                Engine.Frame();
                Engine.Frame(); // a press read in Update is acted on in the next frame's FixedUpdate
                break;
            case "wait" when words.Length == 2 && Numbers():
                for (int frames = (int)MathF.Round(Number(1) / Time.deltaTime); frames > 0; frames--)
                    Engine.Frame();
                break;
            case "click" when words.Length == 2:
                var button = UnityEngine.Object.FindObjectsOfType<Button>(true).FirstOrDefault(b => b.name == words[1]);
                if (button == null || !button.gameObject.activeInHierarchy)
                    return (button == null ? "no button " : "hidden, can't be clicked: ") + words[1] + "\n" + Status();
                button.onClick();
                break;
            default:
                return "commands: aim X Y Z (in the level), left, right, wait SECONDS, click NAME\n" + Status();
        }
        return Application.hasQuit ? "quit" : Status();
    }

    static string Status()
    {
        var status = FormattableString.Invariant($"scene {SceneManager.GetActiveScene().buildIndex} | time {Time.time:F2}");
        if (water == null)
            return status;
        var manager = GameManager.instance;
        var held = hand.pickUpItem == null ? "nothing" : hand.pickUpItem.name;
        return status + FormattableString.Invariant($" | water {water.position.y:F3} | open holes {manager.holeSpawner.openHoleCount} | held {held} | fail UI {(manager.failUI.activeSelf ? "shown" : "hidden")}");
    }

    static void Build(int scene)
    {
        if (scene == 0)
        {
            var menu = new GameObject("Main Menu");
            AddButton("Play", menu, menu.AddComponent<PlayButton>().StartGame);
            AddButton("Exit", menu, menu.AddComponent<ExitButton>().Exit);
            return;
        }
        var game = new GameObject("Game");
        var manager = game.AddComponent<GameManager>();
        var spawner = game.AddComponent<HoleSpawner>();
        spawner.rateOfHoles = 3;
        spawner.randomVariation = 1;

        var audio = new GameObject("Audio Manager").AddComponent<AudioManager>();
        audio.sounds = new[] { new Sound { name = "Shoot", clip = Clip("Shoot", 0.3f), volume = 1, pitch = 1 }, new Sound { name = "Repair", clip = Clip("Repair", 0.5f), volume = 1, pitch = 1 } };
        audio.songs = new[] { Clip("Sea Shanty", 20), Clip("Storm", 15) };
        audio.songVol = 0.5f;

        // The player stands at (0, 1, 0) inside a boat of 8 by 8; the holes are in the north wall, at z = 4.
        var boat = new GameObject("Boat").transform;
        Box("Deck", new(0, -0.25f, 0), new(8, 0.5f, 8), "Fixed", boat).AddComponent<ColliderBounds>();
        Box("North Wall", new(0, 1.5f, 4), new(8, 3, 0.2f), "Fixed", boat);
        Box("South Wall", new(0, 1.5f, -4), new(8, 3, 0.2f), "Fixed", boat);
        Box("East Wall", new(4, 1.5f, 0), new(0.2f, 3, 8), "Fixed", boat);
        Box("West Wall", new(-4, 1.5f, 0), new(0.2f, 3, 8), "Fixed", boat);
        spawner.wallSpawns = new List<Hole> { AddHole("Hole West", -1, boat), AddHole("Hole East", 1, boat) };
        Box("Sea", new(0, -3, 0), new(60, 2, 60), "KillZone", null);
        foreach (var (name, x) in new[] { ("Plank West", -2f), ("Plank East", 2f) })
        {
            var plank = Box(name, new(x, 0.6f, -2), new(1.2f, 1.2f, 0.1f), "Untagged", null);
            plank.AddComponent<Rigidbody>();
            plank.AddComponent<KillZone>();
        }

        water = new GameObject("Water").transform;
        var level = water.gameObject.AddComponent<WaterLevel>();
        level.lowestLevel = -1;
        level.waterSpeedperHole = 0.1f;

        var player = new GameObject("Player Camera");
        player.transform.position = new(0, 1, 0);
        var gun = player.AddComponent<NailGun>();
        hand = player.AddComponent<PickupHand>();
        Set(gun, "shootPoint", Child("Shoot Point", player.transform, 0.2f));
        Set(gun, "nailPrefab", new GameObject("Nail"));
        Set(gun, "mask", (LayerMask)Physics.DefaultRaycastLayers);
        gun.smokeA = Child("Smoke A", player.transform, 0.3f).gameObject.AddComponent<ParticleSystem>();
        gun.smokeB = Child("Smoke B", player.transform, 0.3f).gameObject.AddComponent<ParticleSystem>();
        Set(hand, "pickUpPoint", Child("Pick Up Point", player.transform, 3.85f));
        Set(hand, "mask", (LayerMask)Physics.DefaultRaycastLayers);
        Set(hand, "line", player.AddComponent<LineRenderer>());
        Set(hand, "lineOffset", new Vector3(0.3f, -0.3f, 0));

        var fail = new GameObject("Fail UI");
        var end = fail.AddComponent<EndScreen>();
        AddButton("Restart", fail, end.RestartLevel);
        AddButton("Menu", fail, end.MainMenu);
        fail.SetActive(false);
        manager.failUI = fail;
    }

    static GameObject Box(string name, Vector3 position, Vector3 scale, string tag, Transform parent)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.parent = parent;
        box.transform.position = position;
        box.transform.localScale = scale;
        box.AddComponent<Collider>();
        return box;
    }

    static Hole AddHole(string name, float x, Transform boat)
    {
        var hole = Box(name, new(x, 1, 4), new(1, 1, 0.8f), "Untagged", boat);
        hole.layer = 2; // Ignore Raycast: outside the guns' masks
        hole.GetComponent<Collider>().isTrigger = true;
        hole.AddComponent<MeshRenderer>();
        Child("rushing water", hole.transform, 0);
        return hole.AddComponent<Hole>();
    }

    static Transform Child(string name, Transform parent, float ahead)
    {
        var child = new GameObject(name).transform;
        child.parent = parent;
        child.localPosition = new(0, 0, ahead);
        return child;
    }

    static void AddButton(string name, GameObject parent, Action onClick)
    {
        var button = new GameObject(name);
        button.transform.parent = parent.transform;
        button.AddComponent<Button>().onClick = onClick;
    }

    static AudioClip Clip(string name, float length) => new() { name = name, length = length };

    static void Set(object script, string field, object value) => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
