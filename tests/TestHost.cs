/*
 * Sets up and drives the program under test from xunit. A module initializer picks a free loopback
 * port and publishes it through PLATFORM_HOST. It also sends console output into a shared, locked
 * writer that Log reads. StartPlatform launches the platform server once, on a temporary copy of
 * its data, and records its stdout in Posted. AddMix writes mixes into that copy, Start resets the
 * player with a fresh data folder, and RunUntil, Frames and Click run frames. All of this is
 * static state shared by the tests, and the assembly attribute runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Assets._Project.Scripts.Common.SceneLoaders;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the program the way the player stand-in does, against the platform stand-in started
    /// on 127.0.0.1 with a copy of its data folder.
    /// </summary>
    public static class TestHost
    {
        public static string Url;
        public static string PlatformData;
        public static string DataPath;
        public static readonly StringWriter Output = new StringWriter();
        private static Process server;

        // The program reads PLATFORM_HOST when its types initialise, so it is set before any test runs.
        [ModuleInitializer]
        internal static void Init()
        {
            // Port 0 makes the OS choose a free port; the listener is stopped again so the
            // platform can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("PLATFORM_HOST", Url);
            // After this, anything written to the console lands in Output, where Log can read it.
            Console.SetOut(new LockedWriter());
        }

        public static void StartPlatform()
        {
            // Only the first call starts the server, so every test shares one process and one data
            // copy.
            if (server != null)
            {
                return;
            }
            string bin = AppContext.BaseDirectory;
            // If bin is X/tests/bin/Debug/net10.0/, root is X and config is Debug, so the
            // Platform.dll path below uses the same build configuration.
            string root = Path.GetFullPath(Path.Combine(bin, "../../../.."));
            string config = new DirectoryInfo(bin).Parent.Name;
            // Tests write into this copy through AddMix, so the data under stubs is left
            // unchanged.
            PlatformData = Directory.CreateTempSubdirectory("platform").FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(root, "stubs/Platform/data"), "*", SearchOption.AllDirectories))
            {
                // Keeping the relative path preserves the subfolder layout inside the copy.
                var target = Path.Combine(PlatformData, Path.GetRelativePath(Path.Combine(root, "stubs/Platform/data"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(root, "stubs/Platform/bin", config, "net10.0/Platform.dll")}\" --urls {Url}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["PLATFORM_DATA"] = PlatformData;
            server = Process.Start(start);
            // The handler runs on another thread, hence the lock; e.Data is null at end of stream,
            // which WasPosted skips.
            server.OutputDataReceived += (s, e) => { lock (Posted) { Posted.Add(e.Data); } };
            server.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
            using var http = new HttpClient();
            // Polls up to 200 times with 100 ms pauses, about 20 seconds; refused connections and
            // error statuses both surface from Wait as AggregateException.
            for (int i = 0; i < 200; i++)
            {
                try
                {
                    http.GetStringAsync(Url + "/api/demo/settings").Wait();
                    return;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("platform stand-in did not start");
        }

        /// <summary>Lines the platform stand-in printed (its kept debug and moderation posts among them).</summary>
        public static readonly List<string> Posted = new List<string>();

        /// <summary>
        /// True only if a single line contains every part; with no parts, any non-null line is
        /// enough.
        /// </summary>
        public static bool WasPosted(params string[] parts)
        {
            lock (Posted)
            {
                return Posted.Any(l => l != null && parts.All(l.Contains));
            }
        }

        /// <summary>Adds a mix to the platform's data (main.js, and inc.js as its include).</summary>
        public static string AddMix(string id, string script, string include = null)
        {
            StartPlatform();
            Directory.CreateDirectory(Path.Combine(PlatformData, id));
            File.WriteAllText(Path.Combine(PlatformData, id, "main.js"), script);
            string includes = "[]";
            if (include != null)
            {
                File.WriteAllText(Path.Combine(PlatformData, id, "inc.js"), include);
                includes = "[\"inc.js\"]";
            }
            // Overwrite is set so adding the same id again does not fail on the existing
            // thumbnail.
            File.Copy(Path.Combine(PlatformData, "shapes/thumb.png"), Path.Combine(PlatformData, id, "thumb.png"), true);
            // includes is either [] or ["inc.js"], matching whether an include file was written.
            File.WriteAllText(Path.Combine(PlatformData, id, "mix.json"),
                "{\"name\":\"" + id + "\",\"description\":\"test\",\"fileName\":\"main.js\",\"includes\":" + includes +
                ",\"thumbnail\":\"thumb.png\",\"nickname\":\"tester\",\"userId\":\"t\",\"revision\":1}");
            return id;
        }

        /// <summary>Starts the player: a fresh data folder, scene 0 loaded, no frame run yet.</summary>
        public static void Start(string apiKey = "demo-key", string autoRun = null)
        {
            StartPlatform();
            PlayerLoop.Reset();
            // Each call gets its own new temporary folder, which PLAYER_DATA_PATH points the
            // player at.
            DataPath = Path.Combine(Directory.CreateTempSubdirectory("player").FullName, "Fenvotec_Data");
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("PLAYER_DATA_PATH", DataPath);
            // A null key writes no key file; Run starts this way.
            if (apiKey != null)
            {
                File.WriteAllText(Path.Combine(DataPath, "api-key.txt"), apiKey);
            }
            // autoRun names the mix to run at startup; the two request flags are cleared so
            // nothing left from an earlier test asks for a mix id.
            SceneLoader.AutoRunScriptID = autoRun;
            SceneLoader.RequestMixId = false;
            SceneLoader.RequestMiniDevsMixId = false;
            SceneLoader.RegisterScenes();
            SceneManager.LoadScene(0);
            // Cleared after the scene loads, so Log holds nothing from earlier tests or from the
            // load itself.
            lock (Output)
            {
                Output.GetStringBuilder().Clear();
            }
        }

        /// <summary>Starts the player on a mix and runs frames until its start has run.</summary>
        public static void Run(string mixId)
        {
            Start(null, mixId);
            RunUntil(() => Log.Contains("Starting script"), "the mix to start");
        }

        public static string Log
        {
            get { lock (Output) { return Output.ToString(); } }
        }

        /// <summary>
        /// done is checked before each frame, so no frame runs if it is already true; on timeout
        /// the exception carries the whole log.
        /// </summary>
        public static void RunUntil(Func<bool> done, string what, int milliseconds = 20000)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                {
                    throw new TimeoutException("waited for " + what + "\n" + Log);
                }
                PlayerLoop.RunFrame();
                Thread.Sleep(1);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.RunFrame();
            }
        }

        /// <summary>
        /// The button stays down for holdFrames frames, then one more frame runs so the release is
        /// seen.
        /// </summary>
        public static void Click(Vector3 world, int holdFrames = 1)
        {
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
            Input.SetMouseButton(0, true);
            Frames(holdFrames);
            Input.SetMouseButton(0, false);
            Frames(1);
        }

        public static GameObject Find(string name)
        {
            // Returns null if no active object has that name; with several matches, the first in
            // PlayerLoop.Objects wins.
            return PlayerLoop.Objects.FirstOrDefault(go => go != null && go.activeInHierarchy && go.name == name);
        }

        // Debug.Log writes to standard output, from the frame thread and from callbacks.
        private class LockedWriter : TextWriter
        {
            /// <summary>
            /// Only Write(char) and WriteLine(string) are overridden; other writes reach Output
            /// through them, a character at a time in some cases.
            /// </summary>
            public override System.Text.Encoding Encoding => Output.Encoding;

            public override void Write(char value)
            {
                lock (Output)
                {
                    Output.Write(value);
                }
            }

            public override void WriteLine(string value)
            {
                lock (Output)
                {
                    Output.WriteLine(value);
                }
            }
        }
    }
}
