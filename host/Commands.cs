/*
 * Drives the game from text commands. Setup builds the prefabs and registers the scenes once,
 * Start loads the first scene, and Run parses one command line and sends it to clicking, typing,
 * holding a key, touching or listing the screen. Commands that name an object go through Find,
 * which searches active objects by exact name, then by the text they show, then by name ignoring
 * case. Find and Screen read text through the same Texts and Collect walk, so a widget is found
 * and described by its visible labels, with icon glyphs read as bracketed names. Exceptions from
 * the game actions a command triggers are logged through Safely and do not end the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Core.Scripts.Ui;
using Assets.Core.Scripts.Ui.Components;
using Assets.Scripts.Builder;
using Assets.Scripts.Settings.UI;
using Assets.Scripts.UI.Components;
using RTEditor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // The player's side of the game: set up, start, and run one command line at a time.
    public static class Game
    {
        /// <summary>
        /// Set by the first Setup call; later calls return at once, so prefabs are built and scenes
        /// registered only once.
        /// </summary>
        static bool ready;

        public static void Setup()
        {
            if (ready) return;
            ready = true;
            // Prefabs are built before scene registration, since the scenes reference the assets
            // Prefabs holds.
            Prefabs.Build();
            Scenes.Register();
        }

        public static void Start() => SceneManager.LoadScene(Scenes.First);

        // Runs one command; false once the player quits.
        public static bool Run(string commandLine, TextWriter output)
        {
            // A null line counts as empty: Next then yields the empty token, and the "" case
            // returns true with no output.
            var rest = commandLine ?? "";
            // Only the command word is lowered, so CLICK and click are the same command while the
            // arguments keep their case.
            var command = Next(ref rest).ToLowerInvariant();
            switch (command)
            {
                case "": return true;
                case "frames":
                    // The whole rest must parse as one integer: "frames 30" steps 30 frames, while
                    // "frames 3 0" or a bare "frames" prints the usage line.
                    if (int.TryParse(rest.Trim(), out var n)) Engine.Frames(n);
                    else output.WriteLine("usage: frames N");
                    return true;
                // The name is the rest of the line with one pair of outer quotes removed, so click
                // Play Now and click "Play Now" are the same.
                case "click": Click(Unquote(rest), output); return true;
                // The field name is one token and needs quotes if it has spaces. The text is
                // everything after it with only one separating space dropped, so "type Name  hi"
                // sets " hi", keeping one leading space.
                case "type": Type(Next(ref rest), rest.StartsWith(" ") ? rest.Substring(1) : rest, output); return true;
                case "key":
                    var key = Next(ref rest);
                    // KEY is matched against KeyCode names ignoring case, and N must be an
                    // integer. Input.Hold receives both, and then the same N frames are run.
                    if (Enum.TryParse(key, true, out KeyCode code) && int.TryParse(rest.Trim(), out var frames))
                    {
                        Input.Hold(code, frames);
                        Engine.Frames(frames);
                    }
                    else output.WriteLine("usage: key KEY N (KEY: a KeyCode name, e.g. UpArrow)");
                    return true;
                // The first object is one token and the second is the unquoted rest of the line,
                // so only the first needs quotes when it has spaces.
                case "touch": Touch(Next(ref rest), Unquote(rest), output); return true;
                case "screen": Screen(output); return true;
                case "quit":
                    Engine.Quit();
                    // No other case returns false.
                    return false;
                default:
                    output.WriteLine("unknown command: " + command + " (frames, click, type, key, touch, screen, quit)");
                    return true;
            }
        }

        /// <summary>
        /// Cuts the first token off rest and returns it. A quoted token runs to the next quote and
        /// an unquoted one runs to the next space. For "Play now" x, the closing quote is at index
        /// 9, so the token is Play now and rest becomes " x". For abc def, end is 3, giving abc and
        /// " def". With no closing quote, the token runs to the end and rest becomes empty.
        /// </summary>
        static string Next(ref string rest)
        {
            rest = rest.TrimStart();
            int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
            if (end < 0) end = rest.Length;
            var token = rest.StartsWith("\"") ? rest.Substring(1, Math.Max(end - 1, 0)) : rest.Substring(0, end);
            rest = rest.Substring(Math.Min(end + (rest.StartsWith("\"") ? 1 : 0), rest.Length));
            return token;
        }

        /// <summary>
        /// Trims, then removes one pair of surrounding quotes. A lone quote, or text quoted on one
        /// side only, comes back trimmed but otherwise unchanged.
        /// </summary>
        static string Unquote(string text)
        {
            text = text.Trim();
            return text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
        }

        // Game code called from a command: an exception prints as Unity prints it and the game goes on.
        static void Safely(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// Keeps only live objects that are active in the hierarchy. Find and Screen both start
        /// from this.
        /// </summary>
        static IEnumerable<GameObject> Active => GameObject.AllLive.Where(g => g && g.activeInHierarchy);

        /// <summary>
        /// True for a live component that is either not a Behaviour or an enabled Behaviour. Null
        /// or destroyed gives false, so GetComponent results and failed casts can be passed
        /// straight in.
        /// </summary>
        static bool On(Component c) => c && (!(c is Behaviour b) || b.enabled);

        // A UI element that takes clicks, or an object the editor's selection accepts.
        static bool Clickable(GameObject g) =>
            g.GetComponents<IPointerClickHandler>().Any(c => On(c as Component))
            || g.GetComponents<IRTEditorEventListener>().Any(l => l.OnCanBeSelected(new ObjectSelectEventArgs(g)));

        // The object the player points at: the last one of that name, else the last whose shown text reads so.
        static GameObject Find(string name, Func<GameObject, bool> usable, TextWriter output)
        {
            // Filtering first means a match comes only from usable objects: click passes over a
            // same-named label that takes no clicks.
            var candidates = Active.Where(usable).ToList();
            // Each pass takes the last match in Active's order. The text pass trims quote and
            // bracket characters from the ends, so the shown text "Play" matches Play, and an
            // icon-only label shown as "[name]" matches the icon's name.
            var found = candidates.LastOrDefault(g => g.name == name)
                        ?? candidates.LastOrDefault(g => Texts(g).Any(t => string.Equals(t.Trim('"', '[', ']'), name, StringComparison.OrdinalIgnoreCase)))
                        ?? candidates.LastOrDefault(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
            // The miss is printed and null returned; each caller checks for null before acting.
            if (found == null) output.WriteLine("no active object named " + name);
            return found;
        }

        static void Click(string name, TextWriter output)
        {
            var target = Find(name, Clickable, output);
            if (target == null) return;
            // One way of clicking is chosen, in this order. A Button gets only its onClick
            // invoked. A Toggle's isOn is flipped, which raises its onValueChanged. An object with
            // a selection listener and no enabled click handler is selected in the editor.
            // Otherwise every enabled click handler gets a new PointerEventData for the current
            // EventSystem.
            Safely(() =>
            {
                var button = target.GetComponent<Button>();
                var toggle = target.GetComponent<Toggle>();
                var listener = target.GetComponent<IRTEditorEventListener>();
                if (On(button)) button.onClick.Invoke();
                else if (On(toggle)) toggle.isOn = !toggle.isOn;
                else if (listener != null && !target.GetComponents<IPointerClickHandler>().Any(c => On(c as Component)))
                    EditorObjectSelection.Instance.SelectGameObject(target);
                else
                    foreach (var handler in target.GetComponents<IPointerClickHandler>().Where(c => On(c as Component)))
                        handler.OnPointerClick(new PointerEventData(EventSystem.current));
            });
        }

        static void Type(string name, string text, TextWriter output)
        {
            // Only objects with an enabled InputField count, so a label with the same name is
            // passed over.
            var target = Find(name, g => On(g.GetComponent<InputField>()), output);
            if (target == null) return;
            var field = target.GetComponent<InputField>();
            Safely(() =>
            {
                // The text is assigned directly, then onEndEdit is raised with it, as when the
                // player leaves the field after typing.
                field.text = text;
                field.onEndEdit.Invoke(text);
            });
        }

        static void Touch(string a, string b, TextWriter output)
        {
            // Both lookups run even if the first misses, so two wrong names print two misses. Any
            // active object is accepted.
            var first = Find(a, g => true, output);
            var second = Find(b, g => true, output);
            if (first != null && second != null) Safely(() => Physics.Touch(first, second));
        }

        // The texts an object shows, with those of its labels (children up to the next clickable one).
        static List<string> Texts(GameObject g, ISet<GameObject> used = null)
        {
            var texts = new List<string>();
            // When Screen passes its used set, the walk records every object whose text went into
            // a widget's line. Find passes none and gets a fresh set.
            Collect(g, texts, used ?? new HashSet<GameObject>(), true);
            return texts;
        }

        static void Collect(GameObject g, List<string> texts, ISet<GameObject> used, bool root)
        {
            // The root is always read even if clickable. Below it, the walk stops at another
            // clickable object or a Switchbox, so a panel's line does not take in the labels of
            // buttons inside it. An inactive or hidden object ends the walk for its whole subtree.
            if (!g.activeInHierarchy || Hidden(g) || !root && (Clickable(g) || g.GetComponent<Switchbox>())) return;
            var text = Shown(g);
            if (text != null) texts.Add(text);
            var graphic = g.GetComponent<Graphic>();
            // A child marked Shown with a visible Graphic adds its name and colour, for example
            // Icon #FF8000. The root's own colour is added by Screen instead.
            if (!root && Seen(g, graphic)) texts.Add(g.name + " #" + Hex(graphic.color));
            // Added only after the checks pass, so skipped objects stay out of used and can still
            // get their own line in Screen.
            used.Add(g);
            foreach (Transform child in g.transform) Collect(child.gameObject, texts, used, false);
        }

        /// <summary>
        /// Needs the Shown marker, an enabled Graphic and an alpha above 0.01.
        /// </summary>
        static bool Seen(GameObject g, Graphic graphic) => g.GetComponent<Shown>() && On(graphic) && graphic.color.a > 0.01f;

        // The picture an object shows (a palette card's rendered preview), by its size.
        static string Picture(RawImage image) => On(image) && image.texture ? "image " + image.texture.width + "x" + image.texture.height : null;

        // The size of the mesh an object shows, if it has one.
        static string MeshSize(GameObject g)
        {
            // Uses the shared mesh's local bounds, so the transform's scale is not included. A
            // mesh with no vertices, like the new empty meshes Prefabs creates, prints nothing.
            var mesh = g.GetComponent<MeshFilter>() ? g.GetComponent<MeshFilter>().sharedMesh : null;
            return mesh && mesh.vertexCount > 0 ? " mesh " + V(mesh.bounds.size) : "";
        }

        static string Shown(GameObject g)
        {
            var text = g.GetComponent<Text>();
            // A legacy Text is tried before a TMP_Text. Either must be enabled, more than 0.01
            // opaque and non-empty, or the result is null.
            if (On(text) && text.color.a > 0.01f && text.text.Length > 0) return Show(text.text);
            var tmp = g.GetComponent<TMP_Text>();
            if (On(tmp) && tmp.color.a > 0.01f && tmp.text.Length > 0) return Show(tmp.text);
            return null;
        }

        // Under a disabled canvas or a transparent canvas group.
        static bool Hidden(GameObject g)
        {
            // Walks from the object itself up to the root. Any disabled Canvas, or any CanvasGroup
            // with alpha below 0.01, on the way hides it even when the object itself is enabled.
            for (var t = g.transform; t != null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                var group = t.GetComponent<CanvasGroup>();
                if (canvas && !canvas.enabled || group && group.alpha < 0.01f) return true;
            }
            return false;
        }

        static string Show(string text)
        {
            var sb = new StringBuilder("\"");
            // Carriage returns are dropped and line feeds become " | ", so A\r\nB prints as "A |
            // B" on one output line. Each icon glyph becomes its bracketed name.
            foreach (var c in text.Replace("\r", "").Replace("\n", " | "))
                sb.Append(Icons.TryGetValue(c, out var icon) ? "[" + icon + "]" : c.ToString());
            return sb.Append('"').ToString();
        }

        // The material icon font's glyphs, read as their names (from the game's icon table).
        static readonly Dictionary<char, string> Icons = typeof(Assets.Scripts.Util.GoogleIcons).GetFields()
            .Where(f => f.IsLiteral && f.GetValue(null) is string v && v.Length == 1)
            .GroupBy(f => ((string)f.GetValue(null))[0]).ToDictionary(g => g.Key, g => g.First().Name);

        /// <summary>
        /// Ignores alpha and clamps each channel to 0..1 before scaling by 255 and rounding: (1,
        /// 0.5, 0) becomes 255, 128, 0, printed as FF8000.
        /// </summary>
        static string Hex(Color c) => string.Concat(new[] { c.r, c.g, c.b }.Select(f => Mathf.RoundToInt(Mathf.Clamp01(f) * 255).ToString("X2")));

        /// <summary>
        /// Invariant culture keeps a dot as the decimal point in any locale. At most two decimals
        /// are shown and trailing zeros are dropped: (1.234, 0, -2.5) prints as (1.23, 0, -2.5).
        /// </summary>
        static string V(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);

        // A block's moving part or the builder's overlay: where it is, its turn and size, its mesh, speed and cloth.
        static string Part(GameObject g)
        {
            var body = g.GetComponent<Rigidbody>();
            var cloth = g.GetComponent<Cloth>();
            // Position, rotation and scale are world values, and lossyScale includes the parents'
            // scale. Speed appears only with a Rigidbody, and cloth only with a Cloth, by its
            // enabled flag.
            return "part " + g.name + " at " + V(g.transform.position) + " turned " + V(g.transform.eulerAngles) + " size " + V(g.transform.lossyScale)
                   + MeshSize(g) + (body ? " moving " + V(body.velocity) : "")
                   + (cloth ? cloth.enabled ? " cloth on" : " cloth off" : "");
        }

        // One line for each active object that carries something the player sees; a widget's line holds its labels.
        static void Screen(TextWriter output)
        {
            // Objects whose text went into a widget's line; after the pass, plain text lines for
            // them are dropped.
            var used = new HashSet<GameObject>();
            // Only plain text lines carry their object as key; widget lines use null and always
            // print.
            var lines = new List<KeyValuePair<GameObject, string>>();
            // The editor selection is read only when some live object has an
            // EditorObjectSelection; otherwise no block is marked as selected.
            var selected = new HashSet<GameObject>(GameObject.AllLive.Any(g => g.GetComponent<EditorObjectSelection>())
                ? EditorObjectSelection.Instance.SelectedGameObjects : Enumerable.Empty<GameObject>());
            foreach (var g in Active.Where(g => !Hidden(g)))
            {
                var input = g.GetComponent<InputField>();
                var toggle = g.GetComponent<SwitchToggle>();
                var item = g.GetComponent<SwitchboxItem>();
                var handler = g.GetComponent<GameObjectEditorHandler>();
                var graphic = g.GetComponent<Graphic>();
                string line;
                // The first matching kind wins, so an input field that is also clickable prints
                // only as an input. A Padding panel reports its local position, not its world
                // position.
                if (On(input)) line = "input " + g.name + " " + Show(input.text) + (input.readOnly ? " (read only)" : "");
                else if (On(toggle)) line = "toggle " + g.name + (toggle.Value ? " on" : " off");
                else if (On(g.GetComponent<Toggle>())) line = "toggle " + g.name + (g.GetComponent<Toggle>().isOn ? " on" : " off");
                else if (On(g.GetComponent<Slider>())) line = "slider " + g.name + " " + g.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture);
                else if (g.GetComponent<Switchbox>()) line = "switch " + g.name;
                else if (handler && handler.Selecatable) line = "block " + g.name + MeshSize(g) + (selected.Contains(g) ? " (selected)" : "");
                else if (g.GetComponent<Padding>()) line = "panel " + g.name + " at " + V(g.transform.localPosition);
                else if (Clickable(g)) line = "button " + g.name + (item && item.Selected ? " (selected)" : "");
                else if (Seen(g, graphic)) line = "image " + g.name;
                else if (g.CompareTag("Actor") && g.GetComponent<Rigidbody>())
                    line = "ball " + g.name + " at " + V(g.transform.position) + " moving " + V(g.GetComponent<Rigidbody>().velocity);
                else if (g.GetComponent<Shown>() && !graphic || g.layer == LayerMask.NameToLayer("InGameEditor")) line = Part(g);
                else
                {
                    // An object of no other kind prints only if it shows text. It is keyed by
                    // itself so the line can be dropped if a widget already took it in.
                    if (Shown(g) != null) lines.Add(new KeyValuePair<GameObject, string>(g, "text " + g.name + " " + Shown(g)));
                    continue;
                }
                // Inputs and toggles show their value, not their child labels. Their children are
                // still walked, so those labels are marked used, but the texts are discarded.
                var texts = On(input) || On(toggle) ? new List<string>() : Texts(g, used);
                if (On(input) || On(toggle)) Texts(g, used);
                // Both inserts go to the front, so a clickable's picture comes before its colour,
                // and both come before the labels: button Card image 256x256 #FFFFFF "Title".
                if (Seen(g, graphic)) texts.Insert(0, "#" + Hex(graphic.color));
                var picture = Clickable(g) ? Picture(g.GetComponent<RawImage>()) : null;
                if (picture != null) texts.Insert(0, picture);
                lines.Add(new KeyValuePair<GameObject, string>(null, texts.Count == 0 ? line : line + " " + string.Join(" ", texts)));
            }
            // Filtering after the whole pass drops a label even when it was listed before the
            // widget that took it in.
            foreach (var pair in lines.Where(p => p.Key == null || !used.Contains(p.Key)))
                output.WriteLine(pair.Value);
        }
    }
}
