// The example: plays the engine's part so the game runs on this machine. See README.md.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Ninject;
using Planet.Controller;
using Planet.Enums;
using Planet.View;
using UnityEngine;
using UnityEngine.Host;

namespace Planet.Example
{
    /// <summary>
    /// Does what the engine does for the game and no more: loads the scene (the object carrying
    /// <see cref="InjectionRoot"/>), runs the frame loop at a steady 30 frames a second and feeds it the
    /// commands typed on standard input (<see cref="Help"/>), one command a frame. The game starts at the
    /// first command that is not a preference; the end of the input quits.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One frame is 1/30 of a second: the engine is stepped by that much each frame, the loop
        /// is paced to it, and hold's default of 30 frames is one second.
        /// </summary>
        private const int FramesPerSecond = 30;

        private const string Help = @"Commands (a path or text with spaces goes in double quotes; 30 frames a second):
  pref KEY VALUE | pref-int KEY N | pref-float KEY X   save a preference (before the first other command)
  start                      start the game (any command but pref does)
  wait N                     let N frames run
  click PATH                 click a UI object, e.g. click ""UI Root/MainMenu/Account/GuestButton""
  press PATH [up]            put a finger down on a UI object (or lift it)
  drag PATH DX DY            drag a UI object by DX, DY pixels
  type PATH TEXT             type TEXT into a text field (\b is Backspace); submit PATH presses Enter in it
  tap X Y | hold X Y [FRAMES] | swipe X1 Y1 X2 Y2 [FRAMES]   a finger at screen pixels (0, 0 bottom left)
  key NAME [FRAMES]          press a key (a KeyCode name: Escape, Space, W...)
  screen                     print the screen
  quit";

        /// <summary>
        /// The input thread adds lines here and the frame loop takes them out, so the queue must
        /// handle both threads at once.
        /// </summary>
        private static readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
        /// <summary>
        /// These are the keys set by pref commands; Start leaves them as they are instead of
        /// pointing them at this machine.
        /// </summary>
        private static readonly HashSet<string> UserPrefs = new HashSet<string>();
        /// <summary>
        /// This is set once, by Start; until then no frames are stepped and quitting sends nothing
        /// to the game.
        /// </summary>
        private static bool _started;
        /// <summary>
        /// This is set by the quit command, including the one ReadInput queues when input ends; the
        /// loop checks it before each frame.
        /// </summary>
        private static bool _quit;

        public static void Main()
        {
            Console.WriteLine(Help);
            // Console.ReadLine blocks, so input is read on its own thread; as a background thread
            // it does not keep the process alive.
            new Thread(ReadInput) { IsBackground = true }.Start();
            Stopwatch clock = Stopwatch.StartNew();
            IEnumerator<object> command = null;
            for (long frame = 1; !_quit && !UnityEngine.Application.quitRequested; frame++)
            {
                // A line is taken only when no command is running, so a command that lasts several
                // frames, such as wait, holds later lines in the queue.
                if (command == null && Lines.TryDequeue(out string line))
                    command = Run(line);
                // The command advances before the engine steps, so the touches and keys it sets
                // are in place for this frame's step.
                if (command != null && !Next(command))
                    command = null;
                if (_started)
                    Engine.Step(1f / FramesPerSecond);
                // Each deadline is counted from the start, so lateness does not build up. Frame 3
                // is due at 3 × 1000 / 30 = 100 ms; at 90 ms elapsed the loop sleeps 10. When the
                // loop is behind, due is zero or less and frames run back to back until it catches
                // up.
                long due = frame * 1000 / FramesPerSecond - clock.ElapsedMilliseconds;
                if (due > 0)
                    Thread.Sleep((int)due);
            }
            if (_started)
                Engine.SendApplicationQuit();
            // The game's network threads would keep the process alive.
            Environment.Exit(0);
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                Lines.Enqueue(line);
            // Queuing quit here lets every line read before it run first.
            Lines.Enqueue("quit");
        }

        /// <summary>Advances a command by one frame; false when it is done or failed.</summary>
        private static bool Next(IEnumerator<object> command)
        {
            try
            {
                // Run is an iterator, so nothing in it happens until this call, including the echo
                // and Start. Errors such as a missing argument or a bad number therefore land in
                // the catch, which ends only this command.
                return command.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                return false;
            }
        }

        private static IEnumerator<object> Run(string line)
        {
            // A quoted run becomes one token without its quotes (group 1); anything else splits at
            // whitespace (group 2). For example, click "UI Root/Shared" gives click and UI
            // Root/Shared. A pair of quotes with nothing between them gives an empty token.
            string[] a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
            // Blank lines and lines starting with # do nothing, but they still take one frame,
            // because the loop steps the engine in the frame the line is dequeued.
            if (a.Length == 0 || a[0].StartsWith("#"))
                yield break;
            Console.WriteLine("> " + line.Trim());
            // Every command not starting with pref loads the scene first, even quit and unknown
            // commands. A word such as preference starts with pref, so it does not load the scene
            // and falls through to the default message.
            if (!a[0].StartsWith("pref"))
                Start();
            switch (a[0])
            {
                case "pref":
                case "pref-int":
                case "pref-float":
                    SetPref(a[0], a[1], a[2]);
                    break;
                case "start":
                    break;
                case "wait":
                    // The command stays current for N frames. With wait 3, it yields at i = 1 and
                    // 2, then ends in the third frame; each of the three frames steps the engine.
                    // wait 0 and wait 1 both take one frame.
                    for (int i = 1; i < Int(a[1]); i++)
                        yield return null;
                    break;
                case "click":
                    UIHost.Click(a[1]);
                    break;
                case "press":
                    // The finger goes down unless the third token is exactly up.
                    UIHost.Press(a[1], a.Length < 3 || a[2] != "up");
                    break;
                case "drag":
                    UIHost.Drag(a[1], new Vector2(Float(a[2]), Float(a[3])));
                    break;
                case "type":
                    // The two characters \b in the typed text become the Backspace character.
                    UIHost.Type(a[1], a[2].Replace("\\b", "\b"));
                    break;
                case "submit":
                    UIHost.Submit(a[1]);
                    break;
                case "tap":
                case "hold":
                    Vector2 at = new Vector2(Float(a[1]), Float(a[2]));
                    // tap holds for 1 frame; hold uses FRAMES if given, otherwise 30 frames (one
                    // second).
                    IEnumerator<object> finger = Finger(at, at, a[0] == "tap" ? 1 : a.Length > 3 ? Int(a[3]) : FramesPerSecond);
                    // The inner enumerator is drained one step per outer yield, so each yield in
                    // Finger costs one engine frame.
                    while (finger.MoveNext())
                        yield return null;
                    break;
                case "swipe":
                    IEnumerator<object> swipe = Finger(new Vector2(Float(a[1]), Float(a[2])), new Vector2(Float(a[3]), Float(a[4])), a.Length > 5 ? Int(a[5]) : 10);
                    while (swipe.MoveNext())
                        yield return null;
                    break;
                case "key":
                    // The name is matched without regard to case. An unknown name throws here,
                    // before any key is pressed.
                    KeyCode key = Enum.Parse<KeyCode>(a[1], true);
                    Input.SetKey(key, true);
                    // The key stays down for FRAMES yields (1 by default) and is lifted on the
                    // following frame's advance.
                    for (int i = 0; i < (a.Length > 2 ? Int(a[2]) : 1); i++)
                        yield return null;
                    Input.SetKey(key, false);
                    break;
                case "screen":
                    Console.Write(ScreenText());
                    break;
                case "quit":
                    // The loop condition sees this before the next frame, so this frame is still
                    // stepped.
                    _quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command (the list is at the top)");
                    break;
            }
        }

        /// <summary>Loads the scene: the server address and the report address point at this machine unless the user set them.</summary>
        private static void Start()
        {
            // Only the first command that is not a preference loads the scene; later calls return
            // here.
            if (_started)
                return;
            _started = true;
            if (!UserPrefs.Contains(Constants.Prefs.AkkaServerAddress))
                PlayerPrefs.SetString(Constants.Prefs.AkkaServerAddress, "127.0.0.1");
            if (!UserPrefs.Contains(Constants.Prefs.ProblemReportServerUrl))
                PlayerPrefs.SetString(Constants.Prefs.ProblemReportServerUrl, "http://127.0.0.1:8080/");
            Scene.Load();
        }

        /// <summary>
        /// The kind picks the typed setter, and the value is parsed with the invariant culture; any
        /// other kind saves the text unchanged.
        /// </summary>
        private static void SetPref(string kind, string key, string value)
        {
            UserPrefs.Add(key);
            if (kind == "pref-int")
                PlayerPrefs.SetInt(key, Int(value));
            else if (kind == "pref-float")
                PlayerPrefs.SetFloat(key, Float(value));
            else
                PlayerPrefs.SetString(key, value);
        }

        /// <summary>Finger 0 down at <paramref name="from"/>, moved to <paramref name="to"/> over the frames, then lifted.</summary>
        private static IEnumerator<object> Finger(Vector2 from, Vector2 to, int frames)
        {
            // The finger goes down at from when the command starts. Each later frame moves it i /
            // frames of the way, so swipe 0 0 100 0 10 reaches 10, 20 … 100. The finger is lifted
            // in the same advance that makes the last move. With tap (frames 1), it goes down,
            // then one frame later moves onto the same point and lifts.
            Input.SetTouch(0, from);
            for (int i = 1; i <= frames; i++)
            {
                yield return null;
                Input.SetTouch(0, Vector3.Lerp(from, to, (float)i / frames));
            }
            Input.ReleaseTouch(0);
        }

        /// <summary>The active UI objects with texts, buttons or fields, what is on top, the player and the chunklet meshes.</summary>
        private static string ScreenText()
        {
            var text = new StringBuilder();
            GameObject ui = GameObject.Find("/UI Root");
            if (ui != null)
                Describe(ui.transform, "UI Root", text);
            // Screen always calls Start first, so by now the scene is loaded and the injector has
            // its kernel.
            IKernel kernel = ApplicationInjector.get();
            text.AppendLine("screen: " + Shown(kernel.Get<IViewStack>().Peek()) + "; window on top: " + Shown(kernel.Get<IModalViewStack>().Peek())
                            + "; spinner: " + (GameObject.Find("/UI Root/Shared/Spinner") != null ? "shown" : "none"));
            GameObject player = GameObject.Find("/Player");
            text.AppendLine("player: " + (player != null ? player.transform.position.ToString() : "none"));
            // Only meshes whose root object is named Map are counted. For vertex counts 0, 120, 0
            // and 36, the line reads: 4, 2 with vertices, 156 in all: 120 36.
            int[] vertices = UnityEngine.Object.FindObjectsOfType<MeshFilter>()
                .Where(f => f.transform.root.name == "Map" && f.sharedMesh != null).Select(f => f.sharedMesh.vertexCount).ToArray();
            int[] built = vertices.Where(v => v > 0).ToArray();
            text.AppendLine("chunklet meshes: " + vertices.Length + ", " + built.Length + " with vertices, " + built.Sum() + " in all"
                            + (built.Length > 0 ? ": " + string.Join(" ", built) : ""));
            GameObject sky = GameObject.Find("/Sky/SkyCamera");
            if (sky != null)
            {
                ITimeController time = kernel.Get<ITimeController>();
                // The phase is day, night or sunset, and any other time counts as sunrise. The
                // colour is cast to Color32 so it prints in 0–255 components.
                text.AppendLine("sky: tick " + time.Ticks + " (" + (time.IsDay() ? "day" : time.IsNight() ? "night" : time.IsSunSet() ? "sunset" : "sunrise")
                                + "), colour " + (Color32)sky.GetComponent<Camera>().backgroundColor + ", fog " + RenderSettings.fogStartDistance + "-" + RenderSettings.fogEndDistance
                                + "; shown: " + string.Join(" ", new[] { "Sun/Sun", "Moon/Moon", "Stars", "Clouds" }.Where(p => GameObject.Find("/Sky/" + p) != null)));
            }
            // A particle system is listed while it plays or still has live particles; the live
            // count is shown in brackets.
            text.AppendLine("sounds: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name))
                            + "; particles: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying || p.particleCount > 0)
                                .Select(p => p.name + (p.particleCount > 0 ? " (" + p.particleCount + ")" : ""))));
            return text.ToString();
        }

        private static void Describe(Transform t, string path, StringBuilder text)
        {
            // An object turned off by itself is skipped along with everything under it.
            if (!t.gameObject.activeSelf)
                return;
            var parts = new List<string>();
            if (t.GetComponents<UIButton>().Length > 0)
                parts.Add("[button]");
            foreach (UIInput input in t.GetComponents<UIInput>())
                parts.Add("[field \"" + input.value + "\"]");
            // Empty labels are left out. Newlines are escaped so each object stays on one output
            // line.
            foreach (UILabel label in t.GetComponents<UILabel>())
                if (label.text.Length > 0)
                    parts.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
            // Only objects with a button, a field or a label get a line, but their children are
            // searched either way.
            if (parts.Count > 0)
                text.AppendLine(path + "  " + string.Join(" ", parts));
            foreach (Transform child in t)
                Describe(child, path + "/" + child.name, text);
        }

        private static string Shown(IInteractableBaseViewController controller)
        {
            // A controller whose view is hidden counts as none, just like an empty stack.
            return controller != null && controller.View.IsShown ? controller.GetType().Name : "none";
        }

        /// <summary>
        /// The invariant culture makes 1.5 parse the same way whatever the machine's locale.
        /// </summary>
        private static int Int(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        private static float Float(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
