using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as the host does, with PlayerPrefs in a file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        PlayerPrefs.path = prefs;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    /// <summary>A fresh engine and LevelInfos, then the scene loaded; its scripts start on the next
    /// frame, so prefs and run values set before then count.</summary>
    protected static void Start(string scene) => Scenes.Start(scene);

    protected static void Play(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * Engine.frameRate); i++)
        {
            Engine.Frame();
        }
        Assert.Empty(Engine.errors);
    }

    /// <summary>Holds the axis for the time given (one frame by default), then lets it go.</summary>
    protected static void Hold(string axis, float value, float seconds = 1f / Engine.frameRate)
    {
        Input.SetAxis(axis, value);
        Play(seconds);
        Input.SetAxis(axis, 0f);
    }

    protected static void Key(string key)
    {
        Input.PressKey(key);
        Play(1f / Engine.frameRate);
    }

    /// <summary>The times at which new objects of that name appeared while playing.</summary>
    protected static List<float> Spawned(string name, float seconds)
    {
        var seen = new HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject));
        var times = new List<float>();
        for (int i = 0; i < Math.Round(seconds * Engine.frameRate); i++)
        {
            Engine.Frame();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == name && seen.Add(t.gameObject)))
            {
                times.Add(Time.time);
            }
        }
        return times;
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static LevelsInfo Run => Find("LevelInfos").GetComponent<LevelsInfo>();
    protected static GameObject Player => Find("Player");
    protected static float PlayerX => Player.transform.position.x;

    /// <summary>What a restart of the program reads back.</summary>
    protected static float Saved(string key)
    {
        PlayerPrefs.path = PlayerPrefs.path;
        return PlayerPrefs.GetFloat(key);
    }
}
