// The start: does the engine's part. It lays out the scene, runs a frame after each event read from
// standard input, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using GameScripts;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static GameObject player;
    static readonly HashSet<GameObject> started = new HashSet<GameObject>();

    public static void Main(string[] args)
    {
        // An optional first argument seeds the engine's random numbers, so the same events give
        // the same rows; an argument that isn't an integer makes int.Parse throw before anything
        // is shown.
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Load();
        Console.WriteLine(Show());
        string line;
        // Reads until standard input ends; only a line taken as an event reprints the screen, so
        // an unknown line leaves just its complaint.
        while ((line = Console.ReadLine()) != null)
        {
            if (Event(line))
            {
                Console.WriteLine(Show());
            }
        }
    }

    // Lays out the scene as the engine loads it, in place of the last one; prefabs are inactive.
    public static void Load()
    {
        // Passing true takes inactive objects too, so the prefabs and panels of the last load go
        // as well; each destroyed object then compares equal to null.
        foreach (GameObject g in Object.FindObjectsOfType<GameObject>(true))
        {
            Object.Destroy(g);
        }
        // An orthographic size of 5 gives a view 10 units high, and the camera starts 10 units
        // behind the origin.
        Camera camera = New("camera").AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);
        player = New("player");
        camera.gameObject.AddComponent<CameraController>().player = player.transform;
        New("colors").AddComponent<ColorMaker>();

        UIController ui = New("ui").AddComponent<UIController>();
        ui.scoreText = New("score").AddComponent<TextMesh>();
        ui.scoreText.text = "0";
        ui.highScoreText = New("best").AddComponent<TextMesh>();
        ui.fingerAnim = New("finger");
        ui.endPanel = New("end panel", false);

        GameObject sound = New("sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManagerScript>().pop = new AudioClip { name = "pop" };

        // Prefabs are made inactive so that Frame never starts or updates them themselves.
        GameObject brick = New("brick", false);
        brick.AddComponent<Renderer>();
        brick.AddComponent<Brick>().part = New("sparks", false);
        // The label is a child of the brick, so cloning a brick clones its label, and Show finds
        // the health text through GetComponentInChildren.
        New("label").AddComponent<TextMesh>().transform.parent = brick.transform;
        // The tag and the Collider are what Rows looks for, and the Collider is what the pass
        // event hands to the bottom trigger.
        GameObject row = New("row", false);
        row.tag = "row";
        row.AddComponent<Collider>();
        // Both generators start inactive and are handed to the game controller as objects;
        // enabling the killer generator spawns a killer through its OnEnable.
        BrickGenerator bricks = New("brick generator", false).AddComponent<BrickGenerator>();
        bricks.Brick = brick;
        bricks.BrickRow = row;
        bricks.player = player.transform;

        GameObject killer = New("killer", false);
        killer.tag = "killer";
        killer.AddComponent<KillerScript>();
        KillerGenerater killers = New("killer generator", false).AddComponent<KillerGenerater>();
        killers.killer = killer;
        killers.player = player.transform;

        New("bottom").AddComponent<BottomCollider>();
        GameController game = New("game").AddComponent<GameController>();
        game.brickGen = bricks.gameObject;
        game.killergen = killers.gameObject;
        game.particles = New("explosion", false);
        game.player = player;
        // One frame at the end of loading runs Start on every active object, which is where the
        // controllers store their instances.
        Frame();
    }

    static GameObject New(string name, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.SetActive(active);
        return g;
    }

    // Start once on each active object before its first Update, then Update.
    static void Frame()
    {
        // The array is taken before any message is sent, so objects made during this frame wait
        // for the next one.
        foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
        {
            // HashSet.Add is true only the first time, so Start runs once per object across all
            // frames.
            if (started.Add(g))
            {
                g.SendMessage("Start");
            }
            g.SendMessage("Update");
        }
    }

    // Rows in play, nearest first.
    public static Transform[] Rows() => Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.CompareTag("row"))
        .Select(c => c.transform).OrderBy(t => t.position.z).ToArray();

    // Sends one event and runs a frame; false for a line that is no event.
    public static bool Event(string line)
    {
        string[] words = line.Split(' ');
        switch (words[0])
        {
            case "tap":
                GameController.GetInstance().StartGame();
                break;
            case "hit":
                // The nearest brick is the one with the lowest z; with no killer or no brick in
                // play the event does nothing but run a frame.
                KillerScript killer = Object.FindObjectOfType<KillerScript>();
                Brick brick = Object.FindObjectsOfType<Brick>().OrderBy(b => b.transform.position.z).FirstOrDefault();
                if (killer != null && brick != null)
                {
                    brick.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = killer.gameObject });
                }
                break;
            case "pass":
                // Take(1) makes this the nearest row only, or nothing when no rows exist.
                foreach (Transform row in Rows().Take(1))
                {
                    Object.FindObjectOfType<BottomCollider>().gameObject.SendMessage("OnTriggerEnter", row.GetComponent<Collider>());
                }
                break;
            // A move without exactly one number falls through to unknown; "move 3" from z 0 leaves
            // the player at z 3.
            case "move" when words.Length == 2 && float.TryParse(words[1], out float n):
                player.transform.position += new Vector3(0, 0, n);
                break;
            case "die":
                GameController.GetInstance().Dead();
                break;
            case "continue":
                GameController.GetInstance().ContinueGame();
                // The scene is reloaded after continuing, and Load runs its own frame, so no
                // second frame follows.
                Load();
                return true;
            default:
                Console.WriteLine("unknown: " + line);
                return false;
        }
        Frame();
        return true;
    }

    public static string Show()
    {
        UIController ui = UIController.GetInstance();
        string screen = "score " + ui.scoreText.text + ", best " + ui.highScoreText.text
            + ", finger " + (ui.fingerAnim.activeSelf ? "on" : "off") + ", end panel " + (ui.endPanel.activeSelf ? "on" : "off")
            + ", player z " + player.transform.position.z + ", camera z " + Camera.main.transform.position.z;
        foreach (Transform row in Rows())
        {
            // Slots are laid left to right; a row cut short or left empty has no bricks past its last.
            IEnumerable<string> slots = row.children.Select(b => b.gameObject.activeSelf ? b.GetComponentInChildren<TextMesh>().text : ".");
            // Each row is padded with dots up to the generator's slot count: with 6 slots and 4
            // bricks, two dots follow.
            screen += "\nrow " + row.position.z + ": " + string.Join(" ", slots.Concat(Enumerable.Repeat(".", BrickGenerator.GetInstance().TotalItemsInRows - row.children.Count)));
        }
        return screen;
    }
}
