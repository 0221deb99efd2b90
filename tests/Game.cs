using UnityEngine;
using UnityEngine.UI;

/// <summary>Loads the example's scene and plays it, as the example's host does.</summary>
static class Game
{
    public static void Start(int seed = 7)
    {
        Engine.Reset();
        Random.InitState(seed);
        GameScene.Load();
    }

    /// <summary>Runs frames holding the named buttons and keys and the Name=value axes.</summary>
    public static void Run(int frames, params string[] input)
    {
        Program.Hold(input, 0);
        Engine.Frames(frames);
    }

    /// <summary>What the console and its error stream show while run runs.</summary>
    public static string Output(System.Action run)
    {
        var output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.IO.TextWriter error = System.Console.Error;
        System.Console.SetOut(output);
        System.Console.SetError(output);
        try
        {
            run();
        }
        finally
        {
            System.Console.SetOut(console);
            System.Console.SetError(error);
        }
        return output.ToString();
    }

    public static GameObject Player { get { return GameObject.FindWithTag(Tags.Player); } }

    public static PlayerController Ship { get { return Player.GetComponent<PlayerController>(); } }

    public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    public static float Slider(string name) { return GameObject.Find(name).GetComponent<Slider>().value; }

    /// <summary>A live copy of a prefab of the scene, as the scripts make them.</summary>
    public static GameObject Spawn(string prefab, Vector3 position)
    {
        return Object.Instantiate(Prefab(prefab), position, Quaternion.identity);
    }

    /// <summary>A still shot of the scene's Bolt, fired by a weapon of that descriptor owned by owner.</summary>
    public static GameObject Shot(Vector3 position, WeaponDescriptor weapon, GameObject owner)
    {
        GameObject shot = Spawn("Bolt", position);
        shot.GetComponent<WeaponFireDamage>().Weapon = WeaponFactory.GetWeapon(weapon, owner);
        return shot;
    }

    public static GameObject Prefab(string name)
    {
        foreach (GameObject root in Engine.Roots())
            if (root.name == "Prefabs")
                return root.transform.Find(name).gameObject;
        return null;
    }

    public static int Count(string parent)
    {
        GameObject go = GameObject.Find(parent);
        return go == null ? 0 : go.transform.childCount;
    }

    public static void Teleport(Vector3 position, float yaw = 0f)
    {
        Player.transform.position = position;
        Player.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }
}
