// One run of the game: starts it where Unity would (SplashScene, then the saved world) and plays
// typed commands as a player's input. Program.cs and the tests both go through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Simulation;

namespace Host
{
    public class Session
    {
        // Frames run after each command so the game reacts to it.
        const float AfterCommand = 0.1f;

        public bool Echo;            // also write the output to the console as it comes
        public bool Quitted { get; private set; }

        // The checkout: above the program, the current directory, or this source file.
        public static string RepoRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(source) })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")) && Directory.Exists(Path.Combine(d.FullName, "host")))
                        return d.FullName;
            return Directory.GetCurrentDirectory();
        }

        // Starts the game with its save in dataFolder and runs it until the world is up.
        public string Start(string dataFolder)
        {
            return Capture(() =>
            {
                Runtime.Reset();
                ResetGameStatics();
                Directory.CreateDirectory(dataFolder);
                Runtime.ResourcesFolder = Path.Combine(RepoRoot(), "Assets", "Resources");
                Runtime.DataFolder = dataFolder;
                Builders.RegisterAll();
                Quitted = false;
                Application.LoadLevel("SplashScene");
                for (float t = 0f; t < 20f && !WorldReady(); t += Runtime.FrameTime) Runtime.Step();
                Runtime.Run(0.2f);
            });
        }

        static bool WorldReady()
        {
            PetLevelManager level = UnityEngine.Object.FindObjectOfType<PetLevelManager>();
            return level != null && level.CurrentGameStep != PetLevelManager.PetGameStep.NotSet
                && UnityEngine.Object.FindObjectOfType<LaunchSplash>() == null;
        }

        // A new process starts with the game's statics unset; tests start many games in one.
        static void ResetGameStatics()
        {
            foreach (Type type in typeof(PetLevelManager).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                Type t = type;
                if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)) t = t.BaseType;
                foreach (Type owner in t == type ? new[] { type } : new[] { type, t })
                    foreach (FieldInfo f in owner.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || f.IsInitOnly) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.Name == "_instance")
                            f.SetValue(null, null);
                        else if (f.FieldType == typeof(bool) && (f.Name == "applicationIsQuitting" || f.Name == "loadingLevel"))
                            f.SetValue(null, false);
                        else if (f.FieldType == typeof(int) && f.Name == "counter")
                            f.SetValue(null, 0);
                    }
            }
        }

        // Runs one command line and returns what it printed (and what the game logged meanwhile).
        public string Run(string line)
        {
            return Capture(() =>
            {
                try { Command((line ?? "").Trim()); }
                catch (Exception e) { Debug.LogException(e); }
            });
        }

        void Command(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0].ToLowerInvariant();
            string rest = line.Substring(words[0].Length).Trim();
            switch (verb)
            {
                case "tap": Tap(rest); break;
                case "drag": Drag(words, false); break;
                case "stroke": Drag(words, true); break;
                case "click": Click(rest); break;
                case "draw": Draw(rest); break;
                case "wait": Wait(rest); break;
                case "show": Show(); break;
                // The player leaves the game for another app (OnApplicationPause(true)) and comes back.
                case "pause": Runtime.Pause(true); break;
                case "resume": Runtime.Pause(false); Runtime.Run(AfterCommand); break;
                case "quit": Runtime.Quit(); Quitted = true; break;
                default: Console.WriteLine("commands: tap NAME | drag NAME DX DY | stroke NAME DX DY | click NAME | draw NAME | wait SECONDS | show | pause | resume | quit"); break;
            }
        }

        static void Wait(string seconds)
        {
            float s;
            if (float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Runtime.Run(s);
            else Console.WriteLine("wait SECONDS");
        }

        static GameObject Named(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) Console.WriteLine("no active object named \"" + name + "\"");
            return go;
        }

        // Where the named object is on screen: its collider's centre, or its position. While no
        // camera shows the world (during a cinematic) nothing can be touched: none.
        static Vector2? ScreenPoint(GameObject go, string verb)
        {
            if (Camera.main == null)
            {
                Console.WriteLine("\"" + go.name + "\" can't be " + verb + " (no camera shows it)");
                return null;
            }
            Collider c = go.GetComponent<Collider>();
            Vector3 world = c != null ? c.bounds.center : go.transform.position;
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            return new Vector2(p.x, p.y);
        }

        void Tap(string name)
        {
            GameObject go = Named(name);
            if (go == null) return;
            Vector2? at = ScreenPoint(go, "tapped");
            if (at == null) return;
            Vector2 p = at.Value;
            Input.mousePosition = p;
            Input.SetMouseButton(0, true);
            FingerGestures.SimulateTap(p);
            Runtime.Step();
            Input.SetMouseButton(0, false);
            Runtime.Run(AfterCommand);
        }

        // A drag starts on the object and takes 6 frames (the press and six moves: the seven samples
        // a ball's throw reads); a stroke (a slow drag, as when petting) passes over it, centred on
        // it, in 30 frames (over half a second).
        void Drag(string[] words, bool stroke)
        {
            float dx, dy;
            if (words.Length < 4 || !float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                || !float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                Console.WriteLine("drag NAME DX DY");
                return;
            }
            GameObject go = Named(string.Join(" ", words, 1, words.Length - 3));
            if (go == null) return;
            // An NGUI object (UI layer, with a UIEventsLauncher) is dragged through NGUI.
            if (go.layer == 5 && go.GetComponent<UIEventsLauncher>() != null && UICamera.SimulateDrag(go, new Vector2(dx, dy)))
            {
                Runtime.Run(AfterCommand);
                return;
            }
            Vector2? at = ScreenPoint(go, "dragged");
            if (at == null) return;
            Vector2 delta = new Vector2(dx, dy), from = at.Value - (stroke ? delta * 0.5f : Vector2.zero);
            int steps = stroke ? 30 : 6;
            int frame = 0;
            // The pointer follows the finger, one step of the drag per frame.
            Action follow = () => { frame++; Input.mousePosition = from + delta * Mathf.Min(frame, steps) / steps; };
            Input.mousePosition = from;
            Input.SetMouseButton(0, true);
            Runtime.BeforeUpdate += follow;
            try { FingerGestures.SimulateDrag(from, delta, steps); }
            finally { Runtime.BeforeUpdate -= follow; }
            Input.SetMouseButton(0, false);
            Runtime.Run(AfterCommand);
        }

        // Draws the named gesture template of a live recognizer: its points (a unit box) drawn at
        // the screen's centre, half the screen's height tall.
        void Draw(string name)
        {
            foreach (PointCloudRegognizer r in UnityEngine.Object.FindObjectsOfType<PointCloudRegognizer>())
                foreach (PointCloudGestureTemplate t in r.Templates)
                    if (t != null && t.name == name)
                    {
                        float size = Screen.height * 0.5f;
                        Vector2 corner = new Vector2(Screen.width - size, Screen.height - size) * 0.5f;
                        FingerGestures.SimulateStroke(t.Points.ConvertAll(p => corner + p * size));
                        Runtime.Run(AfterCommand);
                        return;
                    }
            Console.WriteLine("no gesture named \"" + name + "\" to draw");
        }

        void Click(string name)
        {
            GameObject go = Named(name);
            if (go == null) return;
            if (!UICamera.SimulateClick(go)) Console.WriteLine("\"" + name + "\" can't be clicked (no enabled collider)");
            Runtime.Run(AfterCommand);
        }

        static readonly string[] hiddenStates = { "ButtonHiding", "MissionLabelHidding", "BackgroundHiding", "NotificationHidden", "SplashHidden" };

        // A label is visible when it is on, has text, is not faded out, and no animator above it
        // rests in a hidden state.
        static bool Visible(UILabel label)
        {
            if (!label.enabled || !label.gameObject.activeInHierarchy || label.alpha <= 0f || label.text.Length == 0) return false;
            for (Transform t = label.transform; t != null; t = t.parent)
            {
                UIPanel panel = t.GetComponent<UIPanel>();
                if (panel != null && panel.alpha <= 0f) return false;
                Animator a = t.GetComponent<Animator>();
                if (a != null && a.enabled)
                    foreach (string s in hiddenStates)
                        if (a.GetCurrentAnimatorStateInfo(0).IsName(s)) return false;
            }
            return true;
        }

        static void Show()
        {
            Console.WriteLine("scene: " + Application.loadedLevelName);
            PetLevelManager level = UnityEngine.Object.FindObjectOfType<PetLevelManager>();
            if (level != null) Console.WriteLine("step: " + level.CurrentGameStep);
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
                if (Visible(label)) Console.WriteLine("label " + label.name + ": " + label.text);
        }

        string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(Echo ? (TextWriter)new Tee(captured, console) : captured);
            try { action(); }
            finally { Console.SetOut(console); }
            return captured.ToString();
        }

        class Tee : TextWriter
        {
            readonly TextWriter a, b;
            public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
            public override Encoding Encoding { get { return b.Encoding; } }
            public override void Write(char value) { a.Write(value); b.Write(value); }
            public override void Write(string value) { a.Write(value); b.Write(value); }
            public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); b.Flush(); }
        }
    }
}
