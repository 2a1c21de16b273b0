// The start of the game: plays the engine's part. It builds the scene that the missing scene files
// would hold (Scenes.cs), steps frames of 1/30 s, and turns typed commands into the touches,
// buttons and keys a player would use. Tests drive the same class in process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
    static List<KeyValuePair<FieldInfo, object>> initialStatics;

    readonly TextWriter output;

    /// <summary>A new start of the game, as a new process would be: fresh engine and statics, prefs read from the file.</summary>
    public Host(string prefsFile, TextWriter output = null)
    {
        this.output = output ?? Console.Out;
        ResetStatics();
        Engine.Reset();
        Engine.Print = line => this.output.WriteLine(line);
        Engine.SceneBuilder = Scenes.Build;
        Engine.SceneNames = Scenes.Names.ToList();
        PlayerPrefs.Open(prefsFile);
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Restores every static field of the game to its value before the first start.</summary>
    static void ResetStatics()
    {
        IEnumerable<FieldInfo> fields = typeof(GameSettingsScript).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsInitOnly && !f.IsLiteral);
        if (initialStatics == null)
            initialStatics = fields.Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
        else
            foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) pair.Key.SetValue(null, pair.Value);
        GoogleAnalytics.Client.Hits.Clear();
        Prime31.EtceteraAndroid.Shared.Clear();
        UnityEngine.Advertisements.Advertisement.Ready.Clear();
        GoogleMobileAds.Api.InterstitialAd.Fill = false;
        Application.quit = false;
        UICamera.isOverUI = false;
    }

    public void Start(string scene = "level")
    {
        Application.LoadLevel(scene);
        Frames(2);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count && !Application.quit; i++) Engine.Frame();
    }

    public void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / Time.frame - 1e-4)); }

    /// <summary>An active object by name; "name#2" is the second of that name. A clone answers to its prefab's name.</summary>
    public static GameObject Find(string name)
    {
        int index = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0) { index = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
        return Engine.All.Where(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")).Skip(index - 1).FirstOrDefault();
    }

    static GameObject Need(string name)
    {
        GameObject go = Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>Where the object is on the screen: the middle of its collider, else its position.</summary>
    static Vector3 ScreenPoint(GameObject go)
    {
        Collider c = go.GetComponent<Collider>();
        Vector3 world = c ? go.transform.TransformPoint(c.center) : go.transform.position;
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>Where a touch lands on the screen: a point of the world "x,y,z", else the active object of that name.</summary>
    static Vector3 Touched(string target)
    {
        string[] xyz = target.Trim('(', ')').Split(',');
        if (xyz.Length == 3 && xyz.All(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
            return Camera.main.WorldToScreenPoint(new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2])));
        return ScreenPoint(Need(target));
    }

    /// <summary>Runs one command line; returns false on quit.</summary>
    public bool Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "click": Click(Need(w[1]), w[2], w.Skip(3).ToArray()); break;
                case "tap": Press(Touched(string.Join(" ", w.Skip(1))), 0f); break;
                case "hold": Press(Touched(w[1]), Number(w[2])); break;
                case "drag": Drag(Touched(w[1]), Touched(w[2])); break;
                case "swipe": Swipe(w[1]); break;
                case "pinch": Pinch(w[1] == "in"); break;
                case "key": Key(w[1], w.Length > 2 ? Number(w[2]) : 0f); break;
                case "type": Need(w[1]).GetComponent<UILabel>().text = string.Join(" ", w.Skip(2)); break;
                case "wait": Wait(Number(w[1])); break;
                case "show": Show(Need(string.Join(" ", w.Skip(1)))); break;
                case "load": Application.LoadLevel(w[1]); Engine.Frame(); break;
                case "quit": Quit(); return false;
                default: output.WriteLine("unknown command " + w[0]); break;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            Engine.Fail(e);
        }
        return !Application.quit;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>A button of the interface: the method is called on the scripts of the object, with the button's arguments, the touch on the interface.</summary>
    public void Click(GameObject go, string method, string[] args)
    {
        UICamera.isOverUI = true;
        object[] values = args.Select(a => int.TryParse(a, out int i) ? i : bool.TryParse(a, out bool b) ? b : (object)a).ToArray();
        // The game's own scripts are the button's target; the UI kit's components (a tween's Toggle) answer only when none does.
        var targets = go.GetComponents<MonoBehaviour>()
            .Select(b => new { b, m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == values.Length) })
            .Where(t => t.m != null).ToList();
        if (targets.Any(t => t.b.GetType().Assembly == typeof(GameSettingsScript).Assembly))
            targets = targets.Where(t => t.b.GetType().Assembly == typeof(GameSettingsScript).Assembly).ToList();
        int called = targets.Count;
        foreach (var t in targets)
        {
            try { t.m.Invoke(t.b, values); }
            catch (TargetInvocationException e) { Engine.Fail(e.InnerException); }
        }
        if (called == 0) output.WriteLine("no method " + method + " on " + go.name);
        Engine.Frame();
        UICamera.isOverUI = false;
    }

    void Press(Vector3 at, float seconds)
    {
        Input.mousePosition = at;
        Input.Hold("Fire1", true);
        Engine.Frame();
        if (seconds > 0) Wait(seconds);
        Input.Hold("Fire1", false);
        Engine.Frame();
    }

    void Drag(Vector3 from, Vector3 to)
    {
        Input.mousePosition = from;
        Input.Hold("Fire1", true);
        Engine.Frame();
        for (int i = 1; i <= 6; i++)
        {
            Input.mousePosition = from + (to - from) * (i / 6f);
            Engine.Frame();
        }
        Input.Hold("Fire1", false);
        Engine.Frame();
    }

    void Swipe(string direction)
    {
        Vector3 center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Vector3 move = direction == "left" ? new Vector3(-300, 0, 0) : direction == "right" ? new Vector3(300, 0, 0) : new Vector3(0, 300, 0);
        UICamera.isOverUI = false;
        Input.mousePosition = center;
        Input.Hold("Fire1", true);
        Engine.Frame();
        Input.mousePosition = center + move * 0.5f;
        Engine.Frame();
        Input.mousePosition = center + move;
        Input.Hold("Fire1", false);
        Engine.Frame();
    }

    void Pinch(bool zoomIn)
    {
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        float step = zoomIn ? 20f : -20f;
        for (int i = 0; i < 10; i++)
        {
            float gap = 100f + (zoomIn ? i : 10 - i) * 20f;
            Input.touches = new[]
            {
                new Touch { position = new Vector2(center.x - gap, center.y), deltaPosition = new Vector2(-step, 0) },
                new Touch { position = new Vector2(center.x + gap, center.y), deltaPosition = new Vector2(step, 0) }
            };
            Engine.Frame();
        }
        Input.touches = new Touch[0];
    }

    void Key(string name, float seconds)
    {
        Input.Hold(name, true);
        Engine.Frame();
        if (seconds > 0) Wait(seconds);
        Input.Hold(name, false);
        Engine.Frame();
    }

    void Show(GameObject go)
    {
        output.WriteLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position + " scale=" + go.transform.localScale);
        foreach (Component c in go.GetComponents<Component>())
        {
            string text = Describe(c);
            if (text != null) output.WriteLine("  " + go.name + ": " + text);
        }
        foreach (Transform child in go.transform)
            foreach (Component c in child.gameObject.GetComponents<Component>())
            {
                string text = Describe(c);
                if (text != null && child.gameObject.activeInHierarchy) output.WriteLine("  " + child.name + ": " + text);
            }
    }

    static string Describe(Component c)
    {
        if (c is UILabel l) return "text \"" + l.text + "\"";
        if (c is UISprite s) return "sprite " + s.spriteName + " fill " + s.fillAmount + (s.enabled ? "" : " (off)");
        if (c is UISlider sl) return "value " + sl.value.ToString("0.00", CultureInfo.InvariantCulture);
        if (c is KittenControllerScript k) return "state " + k.curr_state;
        return null;
    }

    public void Quit()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }
}
