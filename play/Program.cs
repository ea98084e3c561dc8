// The start: builds a scene, then runs typed commands (see README.md) until standard input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Scenes must be registered before the first LoadScene, which finds a scene only by a
        // registered name and returns false for any other; the program then exits with code 1.
        Scenes.Register();
        // With no argument the start scene is MainMenu; line is declared here for the read loop
        // below.
        string scene = args.Length > 0 ? args[0] : "MainMenu", line;
        if (!Engine.LoadScene(scene))
        {
            Console.WriteLine("unknown scene: " + scene);
            return 1;
        }
        while ((line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so
            // "  key   m " gives key and m, and a blank line gives no words and runs nothing.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // As in Unity, an exception in the game's code is logged and the program goes on.
            try { if (w.Length > 0) Run(w); }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                // The short message goes to standard output with the transcript, the whole
                // exception with its stack to the log on standard error.
                Debug.LogException(e);
            }
        }
        return 0;
    }

    static void Run(string[] w)
    {
        // A missing argument becomes an empty string, so load with no name reports an unknown
        // scene and wait with no time reports a bad number.
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "load":
                if (!Engine.LoadScene(arg)) Console.WriteLine("unknown scene: " + arg);
                return;
            case "key":
            case "hold":
            case "release":
                // key presses, runs a frame in which GetKeyDown sees the key, then releases and
                // runs a second frame for GetKeyUp; hold stops after the first frame and leaves
                // the key held; release queues only the release and runs its frame.
                if (w[0] == "release") Input.ReleaseKey(arg);
                else Input.PressKey(arg);
                Engine.Frame();
                if (w[0] != "key") return;
                Input.ReleaseKey(arg);
                Engine.Frame();
                return;
            case "click":
            case "press":
                GameObject go = GameObject.Find(arg);
                if (go == null)
                {
                    Console.WriteLine("no object: " + arg);
                    return;
                }
                Vector3 p = go.transform.position;
                // A click uses the object's position as the screen point; the frame that follows
                // makes it the mouse position and sets the left button down for that frame.
                if (w[0] == "click") Input.Click(p);
                else
                {
                    // Offsets default to 0 0, but when only dx is given, dy becomes "(missing)",
                    // which fails to parse, so "press jumpButton 30" prints a bad number and
                    // presses nothing.
                    string sx = w.Length > 2 ? w[2] : "0", sy = w.Length > 3 ? w[3] : w.Length > 2 ? "(missing)" : "0";
                    if (!Number(sx, out float dx) || !Number(sy, out float dy)) return;
                    // The pressed point is the object's position plus the offsets: jumpButton at
                    // 1100, 100 pressed with 30 0 is tried at 1130, 100.
                    Console.WriteLine((Engine.PressUI(go, new Vector2(p.x + dx, p.y + dy)) ? "pressed " : "press ignored: ") + arg);
                }
                // Both click and press end with a frame, so the scripts run their updates before
                // the next command is read.
                Engine.Frame();
                return;
            case "wait":
                if (Number(arg, out float s)) Engine.Run(s);
                return;
            case "show":
                Show();
                return;
            case "prefs":
                // Entries come out sorted by key, and floats are written with a dot whatever the
                // machine's culture.
                foreach (var kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
                return;
        }
        Console.WriteLine("unknown command: " + w[0]);
    }

    static bool Number(string s, out float value)
    {
        // The invariant culture makes "0.5" parse on any machine; a failed parse is reported here,
        // so callers only need to return.
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
        Console.WriteLine("bad number: " + s);
        return false;
    }

    /// <summary>
    /// F2 gives two decimals, so a volume of 0.5 prints as 0.50.
    /// </summary>
    static string F(float f, string format = "F2") { return f.ToString(format, CultureInfo.InvariantCulture); }

    static void Show()
    {
        Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The active objects are collected once, so every section below reports on the same set.
        var live = Engine.SceneObjects.Where(go => go.activeInHierarchy).ToList();
        // On each object, Text contents come before TextMesh ones; a null text prints empty, and
        // line breaks become " | " so each entry stays on one line.
        foreach (GameObject go in live)
            foreach (string t in go.GetComponents<Text>().Select(t => t.text).Concat(go.GetComponents<TextMesh>().Select(t => t.text)))
                Console.WriteLine("text " + go.name + ": " + (t ?? "").Replace("\n", " | "));
        foreach (GameObject go in live)
            foreach (Button b in go.GetComponents<Button>()) Console.WriteLine("button " + go.name + ": " + (b.IsInteractable() ? "" : "not ") + "interactable");
        // The Garage's 3D buttons (the only boxes with renderers) and the material they show: lit or dimmed.
        foreach (GameObject go in live.Where(go => go.GetComponent<BoxCollider>() != null && go.GetComponentInChildren<Renderer>() != null))
            Console.WriteLine("3d " + go.name + ": " + go.GetComponentInChildren<Renderer>().material?.name);
        // Panels are found only by a name ending in Screen, UI or Panel, so statsScreen,
        // gameOverUI and controlsUI qualify.
        foreach (GameObject go in live.Where(go => go.name.EndsWith("Screen") || go.name.EndsWith("UI") || go.name.EndsWith("Panel"))) Console.WriteLine("panel " + go.name);
        // A banner is listed only when its view exists and reports itself shown.
        foreach (AdBannerMenu b in live.SelectMany(go => go.GetComponents<AdBannerMenu>()).Where(b => b.bannerView != null && b.bannerView.IsShown))
            Console.WriteLine("banner: " + b.name);
        Image fade = SceneAndMusicFader.instance ? SceneAndMusicFader.instance.fadeImage : null;
        // The fade line appears only while the image is at all opaque.
        if (fade && fade.color.a > 0) Console.WriteLine("fade: " + F(fade.color.a));
        if (GameplayMusicController.instance)
        {
            var track = GameplayMusicController.instance.GetComponent<AudioSource>();
            Console.WriteLine("music: " + (track.isPlaying ? "playing" : "stopped") + ", volume " + F(track.volume));
        }
        Camera cam = Camera.main;
        // The field of view is printed in whole degrees; the offset is FlyCarCamera's static
        // distance.
        if (cam && cam.GetComponent<FlyCarCamera>()) Console.WriteLine("camera: fov " + F(cam.fieldOfView, "F0") + ", offset " + FlyCarCamera.distance);
        // Segments are root objects whose names start with lowercase "way", such as
        // wayBonus(Clone), so the WaySpawner object itself is not counted; debris counts every
        // active GarbageObject, nested ones included.
        if (live.Any(go => go.GetComponent<WaySpawner>()))
            Console.WriteLine("way: " + live.Count(go => go.transform.parent == null && go.name.StartsWith("way")) + " segments, " + live.Count(go => go.GetComponent<GarbageObject>()) + " debris");
        // The ship model on show and its material.
        foreach (GameObject go in live.Where(go => go.GetComponent<MeshRenderer>() && go.GetComponent<Animation>()))
            Console.WriteLine("model: " + go.name + " " + go.GetComponent<MeshRenderer>().sharedMaterial?.name);
    }
}
