// The console host: does the engine's part for the plain stand-in (loading scenes, the frame loop,
// the input device, the screen). It reads one command a line from standard input; see README.md.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? args[0] : "Level1");
        Engine.Frame();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Run(words);
                Show();
            }
        }
        // As Unity does when the program quits.
        PlayerPrefs.Save();
    }

    static void Run(string[] words)
    {
        int frames = 1;
        string scene = SceneManager.GetActiveScene().name;
        try
        {
            switch (words[0])
            {
                case "hold": Input.SetAxis(words[1], Number(words[2])); break;
                case "release": Input.SetAxis(words[1], 0f); break;
                case "press":
                    Input.SetAxis(words[1], Number(words[2]));
                    Engine.Frame();
                    Input.SetAxis(words[1], 0f);
                    frames = 0;
                    break;
                case "key": Input.PressKey(words[1]); break;
                case "click": GameObject.Find(words[1]).SendMessage(words[2]); break;
                case "wait": frames = (int)Math.Round(Number(words[1]) * Engine.frameRate); break;
                case "scene": SceneManager.LoadScene(words[1]); break;
                default: throw new ArgumentException(words[0]);
            }
        }
        catch (Exception)
        {
            Console.WriteLine("commands: hold AXIS VALUE, release AXIS, press AXIS VALUE, key K, click OBJECT METHOD, wait SECONDS, scene NAME");
            return;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        // A scene that was just loaded shows once its scripts have started, a frame later.
        if (SceneManager.GetActiveScene().name != scene)
        {
            Engine.Frame();
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>What a player would see: the scene, the Texts, the selector, the player and the enemies.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        }
        GameObject selector = GameObject.Find("UISelector") ?? GameObject.Find("KeysSelector");
        if (selector != null)
        {
            Console.WriteLine("  selector: " + selector.transform.localPosition);
        }
        if (GameObject.Find("JGC") != null)
        {
            GameObject player = GameObject.Find("Player");
            Console.WriteLine("  player: " + (player != null ? player.transform.position.ToString() : "dead"));
            Console.WriteLine("  enemies left: " + GameObject.FindGameObjectsWithTag("Enemy").Length);
        }
    }
}
