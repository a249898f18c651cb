// The host's part that Unity would play: builds the six scenes the scripts load, with the objects
// each scene holds and the references it fills, and carries out typed commands. The engine itself
// is the stand-in in stubs/.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    const int GroundLayer = 8;

    public static void Register()
    {
        Scene("MainMenu", () => Script<MainMenu>(new GameObject("MainMenu")));
        Scene("CoinMachine", () => Script<CoinGainMachine>(new GameObject("CoinMachine")));
        Scene("AchievementsMenu", () => Script<AchievementGaining>(new GameObject("Achievements")));
        Scene("InformationMenu", () => Script<Informationscript>(new GameObject("Information")));
        Scene("GameOverMenu", () => Script<GameOverUI>(new GameObject("GameOver")));
        Scene("Game", BuildGame);
    }

    static void Scene(string name, Action build) => PlayerLoop.scenes[name] = () =>
    {
        Console.WriteLine($"== scene {name} ==");
        build();
    };

    // Adds the script and, as a scene's references would, gives each public or [SerializeField]
    // field of a label, field, button, image, animator, audio source or clip an object of its own
    // named after the field.
    static T Script<T>(GameObject owner) where T : MonoBehaviour, new()
    {
        var script = owner.AddComponent<T>();
        foreach (var field in typeof(T).GetFields(Fields).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
        {
            var type = field.FieldType;
            if (type == typeof(AudioClip))
                field.SetValue(script, new AudioClip { name = field.Name });
            else if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !typeof(MonoBehaviour).IsAssignableFrom(type))
                field.SetValue(script, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(new GameObject(field.Name), null));
        }
        return script;
    }

    static void Set(object script, string field, object value) => script.GetType().GetField(field, Fields).SetValue(script, value);

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = new Vector2(x, y);
        return child;
    }

    static GameObject Body(string name, float x, bool trigger)
    {
        var body = new GameObject(name) { tag = name };
        body.transform.position = new Vector2(x, 0.5f);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Collider2D>().isTrigger = trigger;
        return body;
    }

    static void BuildGame()
    {
        var ground = new GameObject("Ground") { layer = GroundLayer };
        ground.transform.position = new Vector2(50000, -0.5f);
        ground.AddComponent<Collider2D>().size = new Vector2(101000, 1);

        var player = Body("Player", 0, false);
        player.AddComponent<Animator>();
        var controller = Script<PlayerController>(player);
        Set(controller, "groundCheck", Child(player, "GroundCheck", 0, 0).transform);
        Set(controller, "groundLayer", (LayerMask)(1 << GroundLayer));
        var camera = Child(player, "Virtual Camera", 0, 0);

        Script<FollowingEnemy>(Body("Enemy", -8, true));

        var map = new GameObject("Map");
        foreach (var chunk in new[] { "FirstChunk", "Chunk1", "Chunk2", "Chunk3" }) Child(map, chunk, 0, 0);
        Set(Script<Map>(map), "camera", camera);

        var background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().bounds.size = new Vector3(20, 10);
        Set(Script<Parallax>(background), "parralaxEffect", 0.3f);

        // Health drains at 10 a second, so a boss fight lasts 10 s.
        Set(Script<ScoreBord>(new GameObject("ScoreBord")), "healthDecrease", 10f);
        Script<BossEnemy>(new GameObject("Boss"));
    }

    // Carries out one typed command; false once the program has quit.
    public static bool Command(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "type":
                var input = PlayerLoop.Objects.Select(g => g.GetComponent<TMP_InputField>()).FirstOrDefault(f => f);
                if (input) input.text = arg; else Console.WriteLine("no input field in this scene");
                break;
            case "press": Input.Press(arg); break;
            case "release": Input.Release(arg); break;
            case "wait":
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) PlayerLoop.Run(seconds);
                else Console.WriteLine("wait takes seconds, such as wait 2.5");
                break;
            case "hit": Hit(arg); break;
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            case "": break;
            default: Console.WriteLine($"unknown command {words[0]}: click, type, press, release, wait, hit, show or quit"); break;
        }
        return !PlayerLoop.quit;
    }

    // As a button's OnClick does: the public method runs within a frame.
    static void Click(string method)
    {
        var target = PlayerLoop.Objects.SelectMany(g => g.Components).OfType<MonoBehaviour>()
            .Select(b => (b, m: b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes)))
            .FirstOrDefault(t => t.m != null);
        if (target.m == null)
        {
            Console.WriteLine($"nothing in {PlayerLoop.sceneName} has {method}");
            return;
        }
        target.m.Invoke(target.b, null);
        PlayerLoop.Frame();
    }

    static void Hit(string tag)
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (!player)
        {
            Console.WriteLine("no player in this scene");
            return;
        }
        var thing = new GameObject(tag) { tag = tag };
        thing.transform.position = player.transform.position;
        thing.AddComponent<Collider2D>().isTrigger = true;
    }

    static void Show()
    {
        Console.WriteLine($"scene {PlayerLoop.sceneName}");
        foreach (var g in PlayerLoop.Objects.ToList())
            foreach (var c in g.Components)
                switch (c)
                {
                    case TMP_Text t: Console.WriteLine($"  {g.name}: \"{t.text}\"" + (t.color.a > 0 ? $" {t.color}" : "")); break;
                    case TMP_InputField f: Console.WriteLine($"  {g.name}: [{f.text}]"); break;
                    case Button b: Console.WriteLine($"  {g.name}: " + (b.interactable ? "interactable" : "not interactable")); break;
                    case Image i: Console.WriteLine($"  {g.name}: fill {i.fillAmount:0.##}"); break;
                    case Rigidbody2D r: Console.WriteLine($"  {g.name}: at {g.transform.position} velocity {r.velocity}"); break;
                    case Parallax: Console.WriteLine($"  {g.name}: at {g.transform.position}"); break;
                    case PlayerController p: Console.WriteLine($"  run speed {p.currentRunSpeed}"); break;
                    case Map:
                        foreach (Transform chunk in g.transform)
                            Console.WriteLine($"  {chunk.name}: {(chunk.gameObject.activeSelf ? "active" : "hidden")} at x {chunk.position.x}");
                        break;
                }
        Console.WriteLine("  saved: " + string.Join(", ", PlayerPrefs.All.Select(p => $"{p.Key}={p.Value}")));
    }
}
