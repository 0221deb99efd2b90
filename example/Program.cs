using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the game's scene and runs frames on input read from a script (the
/// file named on the command line, else standard input), printing the screen as text.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Engine.Reset();
        GameScene.Load();
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            if (words[0] == "show")
                Show();
            else if (words[0] == "mouse")
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
            else if (words[0] == "click")
                Click(words);
            else
                Run(words);
        }
        Show();
        return 0;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // "<frames> [names…]": runs that many frames holding the names.
    static void Run(string[] words)
    {
        Hold(words, 1);
        Engine.Frames(int.Parse(words[0]));
    }

    /// <summary>Holds the named buttons and keys and sets the Name=value axes, from names[first] on.</summary>
    public static void Hold(string[] names, int first)
    {
        var buttons = new List<string>();
        var axes = new Dictionary<string, float>();
        for (int i = first; i < names.Length; i++)
        {
            string[] axis = names[i].Split('=');
            if (axis.Length == 2)
                axes[axis[0]] = Number(axis[1]);
            else
                buttons.Add(names[i]);
        }
        Input.SetInput(buttons, axes);
    }

    // What a UI button's OnClick does: calls the method on the scripts of the named object.
    static void Click(string[] words)
    {
        GameObject target = GameObject.Find(words[1]);
        if (target == null)
            Console.WriteLine("no object " + words[1]);
        else if (words.Length > 3)
            target.SendMessage(words[2], int.Parse(words[3]));
        else
            target.SendMessage(words[2]);
    }

    /// <summary>Each Text and Slider of the HUDs, then each active root object and its active children.</summary>
    public static void Show()
    {
        Console.WriteLine("--- screen at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        foreach (GameObject root in Engine.Roots())
            if (root.GetComponent<Canvas>() != null)
            {
                foreach (Text text in root.GetComponentsInChildren<Text>())
                    Console.WriteLine("  " + text.name + ": " + text.text);
                foreach (Slider slider in root.GetComponentsInChildren<Slider>())
                    Console.WriteLine("  " + slider.name + ": " + slider.value + "/" + slider.maxValue);
            }
        foreach (GameObject root in Engine.Roots())
            if (root.activeSelf)
            {
                Canvas canvas = root.GetComponent<Canvas>();
                Console.WriteLine("  [" + root.name + "] at " + root.transform.position + ", " + root.transform.childCount + " children"
                    + (canvas != null && !canvas.enabled ? ", hidden" : ""));
                for (int i = 0; i < root.transform.childCount; i++)
                {
                    Transform child = root.transform.GetChild(i);
                    if (child.gameObject.activeSelf)
                        Console.WriteLine("      " + child.name + " at " + (child is RectTransform ? ((RectTransform)child).anchoredPosition.ToString() : child.position.ToString()));
                }
            }
    }
}
