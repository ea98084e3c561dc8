using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and fresh PlayerPrefs, with the scenes that play/ builds, and drives them as the start does.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        // Game statics live on through a real run; a fresh run starts with no music playing and ads that load.
        typeof(GameplayMusicController).GetField("AudioBegin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        BannerView.failNextLoad = false;
        Console.SetOut(output);
        Console.SetError(TextWriter.Null);
        Scenes.Register();
    }

    protected static void Load(string scene) { Assert.True(Engine.LoadScene(scene)); }

    protected static void Wait(float seconds) { Engine.Run(seconds); }

    protected static void Key(string key)
    {
        Input.PressKey(key);
        Engine.Frame();
        Input.ReleaseKey(key);
        Engine.Frame();
    }

    protected static void Click(string name)
    {
        Input.Click(Find(name).transform.position);
        Engine.Frame();
    }

    protected static bool Press(string name, float dx = 0f, float dy = 0f)
    {
        GameObject go = Find(name);
        Vector3 p = go.transform.position;
        bool ran = Engine.PressUI(go, new Vector2(p.x + dx, p.y + dy));
        Engine.Frame();
        return ran;
    }

    protected static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        Assert.True(go != null, "no object " + name);
        return go;
    }

    protected static string Text(string name)
    {
        GameObject go = Find(name);
        return go.GetComponent<Text>() != null ? go.GetComponent<Text>().text : go.GetComponent<TextMesh>().text;
    }

    protected static bool Active(string name) { return Find(name).activeInHierarchy; }

    protected static bool Interactable(string name) { return Find(name).GetComponent<Button>().interactable; }

    protected static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

    protected string Printed() { return output.ToString(); }

    // How many times the line was printed, whole.
    protected int Count(string line) { return Regex.Matches(Printed(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count; }
}
