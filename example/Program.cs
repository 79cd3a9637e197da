// The host's part, for Unity's editor and player: builds the scenes, plays each input line
// "horizontal vertical fire frames" and prints the scene.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Dog's ContactFilter2D keeps only bit 8 (1 &lt;&lt; 8 = 256), so OverlapCollider through it
    /// finds only colliders on this layer. These are the chicken prefab and its clones, which keep
    /// the layer because Instantiate copies the GameObject's fields.
    /// </summary>
    const int chickenLayer = 8;
    /// <summary>
    /// This prefab is never added to the scene, so it gets no Start, Update or trigger messages.
    /// Start must set it before Indoors and the flame clone it.
    /// </summary>
    static GameObject chickenPrefab;

    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Each line needs at least four numbers, or float.Parse or the indexing throws. "1 0 0
            // 81" holds right for 81 frames, and a frame count such as 2.7 is cut to 2.
            var input = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
            Play(input[0], input[1], input[2], (int)input[3]);
            Console.WriteLine(Describe());
        }
    }

    public static void Start()
    {
        var bonePrefab = new GameObject("bone");
        bonePrefab.AddComponent<BoxCollider2D>().isTrigger = true;
        bonePrefab.AddComponent<bone>();
        chickenPrefab = new GameObject("chicken") { layer = chickenLayer };
        chickenPrefab.AddComponent<Rigidbody2D>();
        chickenPrefab.AddComponent<CircleCollider2D>();
        // Reflection puts the bone template into ChickenAI's private chickenBone field. If no such
        // non-public instance field exists, GetField gives null and SetValue throws.
        Serialize(chickenPrefab.AddComponent<ChickenAI>(), "chickenBone", bonePrefab);
        Engine.scenes = new Action[] { Outdoors, Indoors };
        // Load first sends OnDisable to whatever an earlier Start left in the scene and clears it,
        // so calling Start again restarts outdoors.
        Engine.Load(0);
    }

    public static void Play(float horizontal, float vertical, float fire, int frames)
    {
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
        Input.axes["Fire1"] = fire;
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    public static string Describe()
    {
        var dog = GameObject.Find("dog");
        // Only the outdoor scene has the text object, so indoors this is null and the text part is
        // left off. Newlines become spaces to keep one output line per input line.
        var text = GameObject.Find("text")?.GetComponent<Text>().text.Replace("\n", " ");
        // Facing reads right for any angle other than exactly 180. Positions print with at most
        // two decimals, so 0.051 shows as "0.05", in the order the objects were added.
        return $"scene {SceneManager.GetActiveScene().buildIndex} | bones {dog.GetComponent<Character>().bones}"
            + $" running {dog.GetComponent<Animator>().GetBool("isRunning")} facing {(dog.transform.eulerAngles.y == 180 ? "left" : "right")} |"
            + string.Concat(Engine.scene.Select(go => $" {go.name} ({go.transform.position.x:0.##}, {go.transform.position.y:0.##})"))
            + (text != null ? $" | text \"{text}\"" : "");
    }

    static void Outdoors()
    {
        Dog(0, 0);
        var door = new GameObject("door");
        door.transform.position = new Vector2(5, 0);
        // The 1×1 box and the dog's 0.5 circle touch once their centres are within 1 on x at equal
        // height, so the dog reaches the door at x = 4.
        door.AddComponent<BoxCollider2D>().isTrigger = true;
        door.AddComponent<loadIndoors>();
        Engine.Add(door);
        var text = new GameObject("text");
        text.AddComponent<textScr>().t = text.AddComponent<Text>();
        Engine.Add(text);
    }

    // Barked at from 5 below the hay, a chicken there runs into the flame.
    static void Indoors()
    {
        Dog(0, 1);
        var hay = new GameObject("hay");
        hay.transform.position = new Vector2(0, 6);
        Engine.Add(hay);
        var fire = new GameObject("flame");
        fire.transform.position = new Vector2(0, 10);
        var fireBox = fire.AddComponent<BoxCollider2D>();
        fireBox.isTrigger = true;
        // The 12×2 box spans x -6..6 and y 9..11. A chicken's 0.5 circle on the centre line
        // touches it from y 8.5 to 11.5.
        fireBox.size = new Vector2(12, 2);
        Serialize(fire.AddComponent<flame>(), "chickenObject", chickenPrefab);
        Engine.Add(fire);
        UnityEngine.Object.Instantiate(chickenPrefab, new Vector2(-4, 0), new Quaternion());
    }

    static void Dog(float x, float y)
    {
        var dog = new GameObject("dog") { tag = "Player" };
        dog.transform.position = new Vector2(x, y);
        dog.AddComponent<Rigidbody2D>();
        dog.AddComponent<CircleCollider2D>();
        dog.AddComponent<Animator>();
        dog.AddComponent<Character>().chickenTrigger = new ContactFilter2D { layerMask = 1 << chickenLayer };
        Engine.Add(dog);
        var bark = new GameObject("bark");
        // Parenting makes the bark circle follow the dog. The dog's own collider lies inside it
        // and has a Rigidbody2D, so the dog's scripts get OnTriggerEnter2D with the bark on the
        // scene's first frame.
        bark.transform.parent = dog.transform;
        var barkCircle = bark.AddComponent<CircleCollider2D>();
        barkCircle.isTrigger = true;
        // With a chicken's radius of 0.5, the bark reaches chickens whose centres are within 5.5
        // of the dog.
        barkCircle.radius = 5;
        Engine.Add(bark);
    }

    // As the editor sets a [SerializeField].
    static void Serialize(MonoBehaviour script, string field, GameObject value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
