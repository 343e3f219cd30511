// Stand-in for the Unity player: loads scene 0, runs frames at ~60 fps, takes typed input, prints the scene.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Assets._Project.Scripts.Common.SceneLoaders;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static volatile bool quit;
    static long frames;

    static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": Environment.SetEnvironmentVariable("PLAYER_DATA_PATH", System.IO.Path.GetFullPath(args[++i])); break;
                case "--platform": Environment.SetEnvironmentVariable("PLATFORM_HOST", args[++i].TrimEnd('/')); break;
                case "--auto-run": SceneLoader.AutoRunScriptID = args[++i]; break;
                case "--request-mix": SceneLoader.RequestMixId = true; break;
                case "--request-minidevs-mix": SceneLoader.RequestMiniDevsMixId = true; break;
                default:
                    Console.Error.WriteLine("usage: Player [--data DIR] [--platform URL] [--auto-run ID] [--request-mix] [--request-minidevs-mix]");
                    return 2;
            }
        }
        SceneLoader.RegisterScenes();
        SceneManager.LoadScene(0);
        new Thread(ReadCommands) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        while (!quit)
        {
            PlayerLoop.RunFrame();
            long n = Interlocked.Increment(ref frames);
            int wait = (int)(n * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        return 0;
    }

    // Each command runs on the frame thread; the reader waits for it, so piped scripts keep their order.
    static void ReadCommands()
    {
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                continue;
            }
            try
            {
                switch (a[0])
                {
                    case "frames": WaitFrames(int.Parse(a[1])); break;
                    case "click": Click(new Vector3(F(a[1]), F(a[2]), 0)); break;
                    case "clickon": ClickOn(string.Join(' ', a.Skip(1))); break;
                    case "type": OnFrame(() => Type(a[1], a.Length > 2 ? a[2] : "")); break;
                    case "key": Key(a[1], true); WaitFrames(1); Key(a[1], false); WaitFrames(1); break;
                    case "hold": Key(a[1], true); WaitFrames(1); break;
                    case "release": Key(a[1], false); WaitFrames(1); break;
                    case "axis": OnFrame(() => Input.SetAxis(a[1], F(a[2]))); break;
                    case "scene": OnFrame(PrintScene); break;
                    case "quit": quit = true; return;
                    default: Console.WriteLine("commands: frames N | click X Y | clickon NAME | type NAME TEXT | key K | hold K | release K | axis NAME V | scene | quit"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            }
        }
        quit = true;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void OnFrame(Action action)
    {
        var done = new ManualResetEventSlim();
        PlayerLoop.Post(() =>
        {
            try
            {
                action();
            }
            finally
            {
                done.Set();
            }
        });
        while (!done.Wait(100) && !quit)
        {
        }
    }

    static void WaitFrames(int n)
    {
        long target = Interlocked.Read(ref frames) + n;
        while (Interlocked.Read(ref frames) < target && !quit)
        {
            Thread.Sleep(2);
        }
    }

    static void Key(string name, bool down)
    {
        var key = Enum.Parse<KeyCode>(name, true);
        OnFrame(() => Input.SetKey(key, down));
    }

    static void Click(Vector3 point)
    {
        OnFrame(() =>
        {
            Input.SetMousePosition(point);
            Input.SetMouseButton(0, true);
        });
        WaitFrames(1);
        OnFrame(() => Input.SetMouseButton(0, false));
        WaitFrames(1);
    }

    // A name, a path ending, or a shown text. UI has no screen layout here, so a Button is pressed
    // the way Unity's input module would; anything else is clicked at its screen point.
    static void ClickOn(string name)
    {
        Vector3? point = null;
        OnFrame(() =>
        {
            GameObject go = Find(name);
            if (go == null)
            {
                Console.WriteLine("clickon: no active object '" + name + "'");
                return;
            }
            Button button = go.GetComponentInParent<Button>();
            if (button != null)
            {
                button.onClick.Invoke();
                return;
            }
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            if (p.z <= 0)
            {
                Console.WriteLine("clickon: '" + name + "' is behind the camera");
                return;
            }
            point = p;
        });
        if (point != null)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "clickon: {0} at {1:F0} {2:F0}", name, point.Value.x, point.Value.y));
            Click(point.Value);
        }
    }

    static void Type(string name, string text)
    {
        InputField field = Find(name)?.GetComponentInChildren<InputField>();
        if (field == null)
        {
            Console.WriteLine("type: no input field '" + name + "'");
            return;
        }
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    static GameObject Find(string name)
    {
        var live = PlayerLoop.Objects.Where(go => go != null && go.activeInHierarchy).ToList();
        return live.FirstOrDefault(go => go.name == name)
            ?? live.FirstOrDefault(go => Path(go).EndsWith("/" + name))
            ?? live.FirstOrDefault(go => Text(go) == name);
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static string Text(GameObject go) => go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Text>()?.text;

    static void PrintScene()
    {
        var c = CultureInfo.InvariantCulture;
        foreach (GameObject go in PlayerLoop.Objects.Where(go => go != null && go.activeInHierarchy).ToList())
        {
            Transform t = go.transform;
            Vector3 p = t.position, r = t.eulerAngles, s = t.lossyScale;
            string line = string.Format(c, "{0} pos=({1:F2}, {2:F2}, {3:F2}) rot=({4:F1}, {5:F1}, {6:F1}) scale=({7:F2}, {8:F2}, {9:F2})",
                Path(go), p.x, p.y, p.z, r.x, r.y, r.z, s.x, s.y, s.z);
            Renderer renderer = go.GetComponent<Renderer>();
            Graphic graphic = go.GetComponent<Graphic>();
            Color? color = renderer != null && renderer.material != null ? renderer.material.color : graphic?.color;
            if (color != null)
            {
                Color k = color.Value;
                line += string.Format(c, " color=({0:F2}, {1:F2}, {2:F2}, {3:F2})", k.r, k.g, k.b, k.a);
            }
            string text = Text(go);
            if (text != null)
            {
                line += " text=\"" + text.Replace("\n", "\\n") + "\"";
            }
            Console.WriteLine(line);
        }
    }
}
