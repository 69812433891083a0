// The host: plays Unity's part for the game. It starts a fresh scene (Scene.Build), runs the player
// loop in frames of 0.02 s and carries out typed commands the way a player, the editor or a debug
// console would: wait, tap, doubletap, click, menu, set, show, pause, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Settings read once by Host.Start: Seed seeds UnityEngine.Random, Width and Height set the
    /// screen, PrefsFile goes to Engine.PrefsFile, and Echo mirrors every printed line to the
    /// console.
    /// </summary>
    public class HostOptions
    {
        public int Seed = 1;
        public int Width = 1080, Height = 1920;
        public string PrefsFile = "playerprefs.json";
        public bool Echo = true;
    }

    public class Host
    {
        /// <summary>
        /// Every frame the host runs advances the engine by this fixed step, so game time moves
        /// only with commands.
        /// </summary>
        public const float FrameTime = 0.02f;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// GameTypes drops any type whose namespace starts with one of these prefixes, compared
        /// ordinally, so "UnityEngine.UI" goes along with "UnityEngine"; set cannot reach such
        /// types.
        /// </summary>
        static readonly string[] StandInNamespaces =
            { "UnityEngine", "TMPro", "RTLTMPro", "CodeStage", "Tapsell", "Bazaar.Poolakey", "GameAnalyticsSDK" };

        readonly HostOptions options;
        readonly StringBuilder output = new StringBuilder();
        /// <summary>
        /// Print and TakeOutput both lock on this, so a take never splits a line.
        /// </summary>
        readonly object outputLock = new object();

        /// Everything printed while the host started (the game's first log lines).
        public string StartOutput { get; private set; }
        /// <summary>
        /// Only Quit sets this; once it is true, Run answers every command with "the game has
        /// quit".
        /// </summary>
        public bool HasQuit { get; private set; }

        Host(HostOptions options) { this.options = options; }

        public static Host Start(HostOptions options)
        {
            options = options ?? new HostOptions();
            Host host = new Host(options);
            // Engine.Log is set before Reset so that lines printed during Reset reach this host,
            // and again after it so the hook is in place whatever Reset leaves in Log.
            Engine.Log = host.Print;
            Engine.Reset();
            Engine.Log = host.Print;
            Engine.PrefsFile = options.PrefsFile;
            Engine.SetScreen(options.Width, options.Height);
            // Random is seeded before Scene.Build, so the same options build the same scene.
            UnityEngine.Random.InitState(options.Seed);
            Scene.Build(options);
            // 0.1 s is five frames; whatever the game prints in them is kept as StartOutput rather
            // than showing up in the first Run.
            host.Frames(0.1f);
            host.StartOutput = host.TakeOutput();
            return host;
        }

        /// Runs one command; returns everything printed meanwhile (the echo included).
        public string Run(string command)
        {
            // A null command becomes empty, which Execute answers with "no command".
            command = (command ?? "").Trim();
            // Leftover output is dropped first, so the returned text holds only this command's
            // echo and results.
            TakeOutput();
            Print("> " + command);
            try
            {
                if (HasQuit) Print("the game has quit");
                else Execute(command);
            }
            catch (Exception e)
            {
                // Menu calls game methods through reflection, which wraps their exceptions in
                // TargetInvocationException, so the inner message is printed instead. No exception
                // leaves Run.
                Print("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            return TakeOutput();
        }

        public void Quit()
        {
            // Quit can be called any number of times; Engine.Quit runs only on the first call.
            if (HasQuit) return;
            HasQuit = true;
            Engine.Quit();
        }

        void Print(string line)
        {
            lock (outputLock) output.Append(line).Append('\n');
            if (options.Echo) Console.WriteLine(line);
        }

        string TakeOutput()
        {
            lock (outputLock)
            {
                string text = output.ToString();
                output.Clear();
                return text;
            }
        }

        void Frames(float seconds)
        {
            // The small epsilon keeps float error from adding a frame: 0.1f / 0.02f can come out a
            // hair above 5 and would otherwise round up to 6. A time between frames still rounds
            // up, so 0.03 s runs two frames, and 0 runs none.
            int count = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < count; i++) Engine.Frame(FrameTime);
        }

        void Execute(string command)
        {
            // The verb is the first word, matched case-insensitively; rest is everything after the
            // first space, trimmed, and may itself contain spaces.
            int space = command.IndexOf(' ');
            string verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            switch (verb)
            {
                case "wait": Wait(rest); break;
                case "tap": Tap(rest, 1); break;
                case "doubletap": Tap(rest, 2); break;
                case "click": Click(rest); break;
                case "menu": Menu(rest); break;
                case "set": Set(rest); break;
                case "show": Show(rest); break;
                case "pause":
                    // One frame runs while paused, so the game sees a paused frame before it is
                    // resumed.
                    Engine.Pause(true);
                    Engine.Frame(FrameTime);
                    Engine.Pause(false);
                    Print("paused and resumed");
                    break;
                case "quit":
                    Quit();
                    Print("quit");
                    break;
                case "": Print("no command"); break;
                default:
                    Print("unknown command '" + verb + "' (wait, tap, doubletap, click, menu, set, show, pause, quit)");
                    break;
            }
        }

        GameObject Find(string verb, string name)
        {
            // Prints the reason on failure and returns null, so callers only check for null.
            if (name.Length == 0) { Print(verb + ": NAME missing"); return null; }
            GameObject go = Engine.FindAny(name);
            if (go == null) Print(verb + " " + name + ": not found");
            return go;
        }

        void Wait(string arg)
        {
            // Seconds are parsed in the invariant culture (a dot as the decimal point).
            // Unparsable, negative and infinite values are refused before any frame runs.
            if (!float.TryParse(arg, NumberStyles.Float, Inv, out float seconds) || seconds < 0 || float.IsInfinity(seconds))
            {
                Print("wait: SECONDS expected, got '" + arg + "'");
                return;
            }
            Frames(seconds);
            Print("waited " + F(seconds) + " s");
        }

        void Tap(string name, int times)
        {
            string verb = times == 2 ? "doubletap" : "tap";
            GameObject go = Find(verb, name);
            if (go == null) return;
            Camera camera = Camera.main;
            if (camera == null) { Print(verb + " " + name + ": no main camera"); return; }
            // The touch lands where the main camera projects the object's world position on
            // screen. An inactive object is still tapped and only flagged as inactive in the
            // output.
            Vector3 screen = camera.WorldToScreenPoint(go.transform.position);
            Vector2 point = new Vector2(screen.x, screen.y);
            Print(verb + " " + name + " at (" + F(point.x) + ", " + F(point.y) + ")"
                + (go.activeInHierarchy ? "" : " (inactive)"));
            // Each tap is a Began frame followed by an Ended frame, so a doubletap takes four
            // frames, 0.08 s.
            for (int i = 0; i < times; i++)
            {
                Engine.Touch(point, TouchPhase.Began);
                Engine.Frame(FrameTime);
                Engine.Touch(point, TouchPhase.Ended);
                Engine.Frame(FrameTime);
            }
        }

        void Click(string name)
        {
            GameObject go = Find("click", name);
            if (go == null) return;
            Button button = go.GetComponent<Button>();
            // The checks run in this order, and the first failure is printed; only an active,
            // enabled and interactable Button gets clicked.
            string why = button == null ? "no Button"
                : !go.activeInHierarchy ? "inactive"
                : !button.enabled ? "Button disabled"
                : !button.interactable ? "not interactable" : null;
            if (why != null) { Print("click " + name + ": " + why); return; }
            Print("click " + name);
            // OnPointerClick is called directly, without any touch, and one frame runs afterwards.
            button.OnPointerClick();
            Engine.Frame(FrameTime);
        }

        void Menu(string rest)
        {
            // NAME is the longest leading run of words that names an object; ITEM is the rest.
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameObject go = null;
            string name = words.Length > 0 ? words[0] : "", item = "";
            // Tries the longest prefix first and stops at one word, always leaving at least one
            // word for ITEM. For "menu Game Manager Reset All" it tries "Game Manager Reset", then
            // finds "Game Manager" with item "Reset All"; a single word never enters the loop.
            for (int n = words.Length - 1; n >= 1 && go == null; n--)
            {
                go = Engine.FindAny(string.Join(" ", words, 0, n));
                if (go != null) { name = string.Join(" ", words, 0, n); item = string.Join(" ", words, n, words.Length - n); }
            }
            if (go == null)
            {
                Print(words.Length < 2 ? "menu: NAME ITEM expected" : "menu " + name + ": not found");
                return;
            }
            var items = new List<string>();
            // Walks each component's class and its base classes with DeclaredOnly, so each method
            // is inspected once, at the class that declares it. The first ContextMenu whose
            // trimmed text equals ITEM, ignoring case, is invoked, with no target for a static
            // method, followed by one frame. Non-matching item texts are collected for the error
            // message.
            foreach (Component component in ComponentsOf(go))
                for (Type type = component.GetType(); type != null && type != typeof(object); type = type.BaseType)
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                                                                 | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        foreach (ContextMenuAttribute menu in method.GetCustomAttributes<ContextMenuAttribute>(false))
                        {
                            string text = (menu.menuItem ?? "").Trim();
                            if (!string.Equals(text, item.Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                items.Add(text);
                                continue;
                            }
                            Print("menu " + name + " " + text + " (" + type.Name + "." + method.Name + ")");
                            method.Invoke(method.IsStatic ? null : component, null);
                            Engine.Frame(FrameTime);
                            return;
                        }
            Print("menu " + name + ": no item '" + item + "'" + (items.Count > 0 ? " (items: " + string.Join(", ", items) + ")" : ""));
        }

        /// Every component on the object, inactive objects included.
        static IEnumerable<Component> ComponentsOf(GameObject go)
        {
            return go.GetComponents<Component>();
        }

        void Set(string rest)
        {
            int space = rest.IndexOf(' ');
            string path = space < 0 ? rest : rest.Substring(0, space);
            string text = space < 0 ? "" : rest.Substring(space + 1).Trim();
            int dot = path.LastIndexOf('.');
            // A path with no dot, a dot first or last, or no value after it is refused.
            if (dot <= 0 || dot == path.Length - 1 || space < 0) { Print("set: CLASS.FIELD VALUE expected"); return; }
            string className = path.Substring(0, dot), fieldName = path.Substring(dot + 1);
            // className is compared with Type.Name, so it must be the bare class name without a
            // namespace; if several classes share that name, the first one that has the field
            // wins.
            Type[] types = GameTypes().Where(t => t.Name == className).ToArray();
            if (types.Length == 0) { Print("set: no game class '" + className + "'"); return; }
            FieldInfo field = types.Select(t => t.GetField(fieldName, BindingFlags.Public | BindingFlags.Static))
                                   .FirstOrDefault(f => f != null);
            if (field == null) { Print("set: " + className + " has no public static field '" + fieldName + "'"); return; }
            // Fields declared readonly or const are refused before any conversion.
            if (field.IsInitOnly || field.IsLiteral) { Print("set: " + path + " is read-only"); return; }
            if (!TryConvert(text, field.FieldType, out object value))
            {
                Print("set: '" + text + "' is not a " + field.FieldType.Name);
                return;
            }
            field.SetValue(null, value);
            Print(path + " = " + Describe(value));
        }

        static IEnumerable<Type> GameTypes()
        {
            Type[] types;
            // Types come from the assembly that holds Engine; if some fail to load, the ones that
            // did load are used. Open generic types are dropped, since their static fields cannot
            // be set.
            try { types = typeof(Engine).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            return types.Where(t => !t.IsGenericTypeDefinition && !IsStandIn(t.Namespace));
        }

        static bool IsStandIn(string ns)
        {
            return ns != null && StandInNamespaces.Any(s => ns.StartsWith(s, StringComparison.Ordinal));
        }

        /// <summary>
        /// Only string, bool, enum, int, long, float and double fields are supported; any other
        /// type is reported as not convertible. bool accepts true/false, 1/0 and on/off in any
        /// case, and enum names match ignoring case.
        /// </summary>
        static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            if (type == typeof(string)) { value = text; return true; }
            if (type == typeof(bool))
            {
                string t = text.ToLowerInvariant();
                if (t == "true" || t == "1" || t == "on") value = true;
                else if (t == "false" || t == "0" || t == "off") value = false;
                return value != null;
            }
            if (type.IsEnum)
            {
                return Enum.TryParse(type, text, true, out value);
            }
            if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, Inv, out int i)) { value = i; return true; }
            if (type == typeof(long) && long.TryParse(text, NumberStyles.Integer, Inv, out long l)) { value = l; return true; }
            if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, Inv, out float f)) { value = f; return true; }
            if (type == typeof(double) && double.TryParse(text, NumberStyles.Float, Inv, out double d)) { value = d; return true; }
            return false;
        }

        /// <summary>
        /// Echoes the stored value in the invariant format the parsers use, e.g. true prints "true"
        /// and 2.5f prints "2.5".
        /// </summary>
        static string Describe(object value)
        {
            if (value is bool b) return b ? "true" : "false";
            if (value is float f) return F(f);
            if (value is IFormattable x) return x.ToString(null, Inv);
            return value?.ToString() ?? "null";
        }

        /// <summary>
        /// Rounds to two places and drops trailing zeros: 3.14159 prints "3.14", 2.50 prints "2.5"
        /// and 4 prints "4".
        /// </summary>
        static string F(float value)
        {
            return Math.Round(value, 2).ToString("0.##", Inv);
        }

        void Show(string name)
        {
            GameObject go = Find("show", name);
            if (go == null) return;
            // "inactive (parent)" means the object itself is switched on but an ancestor is off.
            string state = go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent)" : "inactive";
            Vector3 p = go.transform.position;
            string parts = Parts(go);
            Print(go.name + ": " + state + " at (" + F(p.x) + ", " + F(p.y) + ")" + (parts.Length > 0 ? " " + parts : ""));
            var lines = new List<string>();
            // Children start at depth 1 with paths from this object, so a child line reads like "
            // Guest/Orders".
            for (int i = 0; i < go.transform.childCount; i++)
                AddLines(go.transform.GetChild(i), go.name, 1, lines);
            foreach (string line in lines) Print(line);
        }

        /// Adds the lines of t and its descendants; returns whether any were added.
        static bool AddLines(Transform t, string parentPath, int depth, List<string> lines)
        {
            // An inactive object is listed (a player sees it is not there) but not what lies under it.
            string path = parentPath + "/" + t.gameObject.name;
            string parts = Parts(t.gameObject);
            bool inactive = !t.gameObject.activeSelf;
            // The object's own line is inserted where the list ended before its children were
            // added, so it precedes their lines even though they are built first. An active object
            // with no parts and no listed descendants adds nothing, which hides empty holders.
            int at = lines.Count;
            bool any = false;
            for (int i = 0; i < t.childCount && !inactive; i++)
                any |= AddLines(t.GetChild(i), path, depth + 1, lines);
            if (!any && !inactive && parts.Length == 0) return false;
            lines.Insert(at, new string(' ', 2 * depth) + path + (parts.Length > 0 ? ": " + parts : "") + (inactive ? " (inactive)" : ""));
            return true;
        }

        /// What a player would see of the object itself: texts, images, sprites, buttons, sounds (every
        /// clip playing on it), a camera's zoom, an effect playing.
        static string Parts(GameObject go)
        {
            var parts = new List<string>();
            TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
            if (tmp != null) parts.Add("text=\"" + Escape(tmp.text) + "\"");
            Text text = go.GetComponent<Text>();
            if (text != null) parts.Add("text=\"" + Escape(text.text) + "\"");
            Image image = go.GetComponent<Image>();
            // fill is listed only when it differs from 1, and hidden only when the Image is
            // disabled.
            if (image != null)
                parts.Add("image=" + SpriteName(image.sprite)
                    + (Math.Abs(image.fillAmount - 1f) > 1e-4f ? " fill=" + F(image.fillAmount) : "")
                    + (image.enabled ? "" : " hidden"));
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            // size is listed only when it is not 1 by 1, so a default sprite adds just its name.
            if (sr != null)
                parts.Add("sprite=" + SpriteName(sr.sprite)
                    + (sr.size == Vector2.one ? "" : " size=" + F(sr.size.x) + "x" + F(sr.size.y))
                    + (sr.enabled ? "" : " hidden"));
            Button button = go.GetComponent<Button>();
            // A button shows on only when it is both interactable and enabled; Click additionally
            // needs the object to be active.
            if (button != null) parts.Add("button=" + (button.interactable && button.enabled ? "on" : "off"));
            string[] playing = go.GetComponents<AudioSource>().Where(a => a.isPlaying)
                .Select(a => a.clip != null ? a.clip.name : "none").ToArray();
            if (playing.Length > 0) parts.Add("playing=" + string.Join(",", playing));
            Camera camera = go.GetComponent<Camera>();
            if (camera != null) parts.Add("size=" + F(camera.orthographicSize));
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            if (particles != null && particles.isPlaying) parts.Add("particles");
            return string.Join(" ", parts);
        }

        static string SpriteName(Sprite sprite)
        {
            return sprite != null ? sprite.name : "none";
        }

        static string Escape(string text)
        {
            // Carriage returns are removed and line feeds are written as a literal \n, so a
            // multi-line text stays on one output line.
            return (text ?? "").Replace("\r", "").Replace("\n", "\\n");
        }
    }
}
