// The host's player: starts the loop and turns typed commands into frames and the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Host
{
    public class Player
    {
        /// <summary>
        /// True once a "quit" command has run or Unity reports that it is quitting. Program's read
        /// loop checks this before reading each line, so nothing after "quit" is read.
        /// </summary>
        public bool hasQuit => quitRequested || Application.isQuitting;

        /// <summary>
        /// Only the "quit" command sets this, and nothing here clears it.
        /// </summary>
        private bool quitRequested;

        /// <summary>Starts the loop with the first scene (the game's, unless another is named).</summary>
        public void start(string _firstScene = Scenes.FIRST)
        {
            // The order matters. The loop is set up, the startup methods in the game's assembly
            // (the one holding ConstantGame) run, and the scenes are registered, all before the
            // first scene is loaded by name.
            EngineLoop.Init();
            EngineLoop.RunStartupMethods(typeof(ConstantGame).Assembly);
            Scenes.register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(_firstScene);
            // One frame runs after the load, so the first scene has stepped before the first
            // command runs.
            EngineLoop.Step();
        }

        /// <summary>Ends the run; the posts already sent (the tracker's) finish first, within their timeout.</summary>
        public void stop()
        {
            // Pending requests finish before the loop is reset, so the reset does not cut them
            // off.
            Quantum.Seed.Modules.ServerRequest.ServerRequestClient.finishSending();
            EngineLoop.Reset();
        }

        /// <summary>Runs one typed command; returns false when it could not be done.</summary>
        public bool execute(string line)
        {
            // Trimming happens first, so "  # note" also counts as a comment. Blank and '#' lines
            // return true without the frame step below.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            // Each command is echoed with "> ", and a failure prints with "! " (see report), so a
            // transcript shows which command failed.
            Console.WriteLine("> " + line);
            // The line splits at the first space only. "type Name_input hello world" gives "type"
            // and "Name_input hello world". The remainder can keep leading spaces, hence the Trim
            // below.
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            bool done = run(words[0], rest);
            // Every executed command, failed or not, is followed by one frame. The effect of a
            // click or a field change is therefore in place before the next command.
            EngineLoop.Step();
            return done;
        }

        private bool run(string command, string rest)
        {
            switch (command)
            {
                case "wait":
                    EngineLoop.Run(number(rest));
                    return true;
                case "key":
                    // "key ctrl+s" presses each '+'-separated key in order. All stops at the first
                    // key that pressKey rejects, so keys after it are not pressed.
                    return report(rest.Split('+').All(InputSystemFeed.pressKey), "no key " + rest);
                case "action":
                    return pressAction(rest);
                case "goto":
                    return goTo(rest);
                case "aim":
                    return aim(rest);
                case "click":
                    return click(rest);
                case "type":
                    return withTarget<TMP_InputField>(rest, (field, value) => field.text = value);
                case "select":
                    // The value parses as a float and the int cast truncates it, so "select
                    // Options 2.7" sets index 2.
                    return withTarget<TMP_Dropdown>(rest, (dropdown, value) => dropdown.value = (int)number(value));
                case "slide":
                    return withTarget<Slider>(rest, (slider, value) => slider.value = number(value));
                case "console":
                    QuantumConsole console = UnityEngine.Object.FindObjectOfType<QuantumConsole>();
                    // This counts as done whenever a QuantumConsole is found, whatever
                    // InvokeCommand returns. Only a missing console reports a failure.
                    return report(console != null && console.InvokeCommand(rest) != null || console != null, "no console in the scene");
                case "screen":
                    printScreen();
                    return true;
                case "files":
                    printFiles();
                    return true;
                case "where":
                    return where(rest);
                case "quit":
                    // This only sets the flag. The frame step in execute still runs, and Program
                    // stops before reading the next line.
                    quitRequested = true;
                    return true;
                default:
                    return report(false, "unknown command: " + command);
            }
        }

        /// <summary>
        /// Prints the failure only when ok is false and passes ok through, so callers can return
        /// report(...) directly.
        /// </summary>
        private static bool report(bool ok, string failure)
        {
            if (!ok)
            {
                Console.WriteLine("! " + failure);
            }
            return ok;
        }

        private static float number(string text)
        {
            // Invariant culture makes "0.5" and "-1" parse the same on every locale. Malformed
            // text throws FormatException instead of making the command return false.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private bool pressAction(string rest)
        {
            string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The first word must hold a '/'. Without one, names[1] does not exist and indexing it
            // throws.
            string[] names = parts[0].Split('/');
            // MAP/ACTION [SECONDS], or MAP/ACTION VALUE SECONDS for a value action ("0,1" a direction, "-1" a number)
            float[] value = parts.Length > 2 ? parts[1].Split(',').Select(number).ToArray() : null;
            // The last word is always the hold time. "Player/Jump" gives 0, "Player/Jump 0.5"
            // gives 0.5 with no value, and "Player/Move 0,1 2" gives value [0,1] held for 2.
            float held = parts.Length > 1 ? number(parts[parts.Length - 1]) : 0f;
            // Two components become a Vector2, so "0,1" gives (0,1). Any other count passes only
            // the first number as a float, so "-1" gives -1f.
            object pressed = value == null ? null : value.Length == 2 ? new Vector2(value[0], value[1]) : value[0];
            int reached = InputSystemFeed.pressAction(names[0], names[1], held, pressed);
            if (held > 0f)
            {
                // The engine runs for the hold time here, so the action stays held across those
                // frames before this command returns.
                EngineLoop.Run(held);
            }
            // pressAction returns how many actions it reached. Zero means no map/action pair took
            // the press.
            return report(reached > 0, "no enabled action " + parts[0]);
        }

        // ---- finding things ----

        private static string path(Transform t)
        {
            // Builds the full path from the root down, joined by '/'; a root object's path is its
            // own name, e.g. "Canvas/Menu/Button".
            return t.parent == null ? t.name : path(t.parent) + "/" + t.name;
        }

        /// <summary>
        /// Live objects whose path ends with the name ("Button" or "Menu/Button"), shown ones first;
        /// "NAME#N" is the Nth active shown one of them (rows of a list share their names).
        /// </summary>
        private static List<GameObject> find(string name)
        {
            int hash = name.LastIndexOf('#');
            // "Row#3" gives hash 3 and nth 3. A leading '#' (hash 0) or text after '#' that is not
            // a number makes the whole text an ordinary name.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
            {
                // Only active, shown matches are counted. Skip with nth 0 or below skips nothing,
                // so "Row#0" gives the first match; a number past the end gives an empty list.
                return find(name.Substring(0, hash)).Where(g => g.activeInHierarchy && isShown(g)).Skip(nth - 1).Take(1).ToList();
            }
            // "Menu/Button" matches "Canvas/Menu/Button" but not "Canvas/MyMenu/Button", because
            // the suffix must start at a '/'. OrderBy is stable, so shown and hidden objects each
            // keep their found order.
            return UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => path(t) == name || path(t).EndsWith("/" + name))
                .Select(t => t.gameObject)
                .OrderBy(g => isShown(g) ? 0 : 1)
                .ToList();
        }

        private static bool isShown(GameObject go)
        {
            // GetComponentInParent checks the object itself first, so only the nearest Canvas
            // decides. World objects with no Canvas above them always count as shown.
            Canvas canvas = go.GetComponentInParent<Canvas>();
            return canvas == null || canvas.enabled;
        }

        private static GameObject localPlayer()
        {
            // Returns the first object tagged "Player", or null when there is none.
            return GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
        }

        private bool goTo(string name)
        {
            GameObject target = find(name).FirstOrDefault();
            GameObject player = localPlayer();
            if (target == null || player == null)
            {
                return report(false, target == null ? "nothing named " + name : "no player");
            }
            // Worked example: player (0,1,0) and target (3,0,4) give away (-3,0,-4), normalized to
            // (-0.6,0,-0.8). The stand point is then (2.1,0,2.8), lifted to the player's height as
            // (2.1,1,2.8).
            Vector3 away = player.transform.position - target.transform.position;
            away.y = 0f;
            // When the player is within 0.1 units horizontally (squared length below 0.01), there
            // is no usable direction, so the player stands behind the target along -z instead.
            away = away.sqrMagnitude < 0.01f ? Vector3.back : away.normalized;
            Vector3 stand = target.transform.position + away * 1.5f;
            stand.y = player.transform.position.y;
            player.transform.position = stand;
            // one frame, so the camera follows the player before it turns to the target
            EngineLoop.Step();
            // aim looks the target up again by name and, like this method, takes the first match
            // of find, so both act on the same object.
            return aim(name);
        }

        private bool aim(string name)
        {
            GameObject target = find(name).FirstOrDefault();
            Camera camera = Camera.main;
            if (target == null || camera == null)
            {
                return report(false, target == null ? "nothing named " + name : "no camera");
            }
            Collider collider = target.GetComponentInChildren<Collider>();
            // The camera aims at the centre of the first collider's bounds in the target or its
            // children. Without a collider it aims at the object's pivot.
            Vector3 point = collider != null ? collider.bounds.center : target.transform.position;
            camera.transform.rotation = Quaternion.LookRotation(point - camera.transform.position);
            return true;
        }

        /// <summary>Prints where the named objects are (live ones, in the world).</summary>
        private static bool where(string name)
        {
            // Every match is printed, hidden and inactive ones included. The command fails only
            // when nothing matches.
            List<GameObject> found = find(name);
            foreach (GameObject go in found)
            {
                Console.WriteLine("where " + path(go.transform) + ": " + go.transform.position);
            }
            return report(found.Count > 0, "nothing named " + name);
        }

        private bool click(string name)
        {
            foreach (GameObject go in find(name))
            {
                GraphicRaycaster raycaster = go.GetComponentInParent<GraphicRaycaster>();
                // Candidates come shown-first. Inactive objects, hidden ones, and objects under a
                // disabled GraphicRaycaster are passed over.
                if (!go.activeInHierarchy || !isShown(go) || raycaster != null && !raycaster.enabled)
                {
                    continue;
                }
                // Only a click handler on the matched object itself counts; handlers on its
                // children are not searched. The name must therefore be the button's own.
                IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
                if (handler != null)
                {
                    // The click goes to the first eligible handler with a new PointerEventData,
                    // and the other matches are left alone.
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                    return true;
                }
            }
            return report(false, "no shown button " + name);
        }

        private bool withTarget<T>(string rest, Action<T, string> apply) where T : Component
        {
            // The name and the value split at the first space, so the value may hold spaces. A
            // missing value is passed as "".
            string[] parts = rest.Split(' ', 2);
            // Takes the first match that carries a T, in find's shown-first order; matches without
            // one are skipped.
            T target = find(parts[0]).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
            if (target == null)
            {
                return report(false, "no " + typeof(T).Name + " named " + parts[0]);
            }
            // Only dropdowns are checked for being interactable. Input fields and sliders are set
            // even when the user could not change them.
            if (target is TMP_Dropdown dropdown && !dropdown.interactable)
            {
                return report(false, "no interactable dropdown " + parts[0]);
            }
            apply(target, parts.Length > 1 ? parts[1] : "");
            return true;
        }

        /// <summary>Prints the files of the data folder (saves, PlayerPrefs, screenshots), with their sizes.</summary>
        private static void printFiles()
        {
            // The full path is the base for the relative paths printed below. A missing folder
            // prints nothing, and the command still counts as done.
            string root = System.IO.Path.GetFullPath(Application.persistentDataPath);
            if (!System.IO.Directory.Exists(root))
            {
                return;
            }
            // Files from all subfolders are sorted ordinally, so the listing comes out in the same
            // order whatever the culture.
            foreach (string file in System.IO.Directory.GetFiles(root, "*", System.IO.SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                Console.WriteLine("file " + System.IO.Path.GetRelativePath(root, file) + " (" + new System.IO.FileInfo(file).Length + " bytes)");
            }
        }

        /// <summary>Prints the texts and buttons of the shown canvases.</summary>
        private static void printScreen()
        {
            // The listing covers only enabled canvases. Each one prints as a single "screen NAME:
            // ..." line.
            foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled && isShown(c.gameObject)))
            {
                var items = new List<string>();
                foreach (Component c in canvas.GetComponentsInChildren<Component>())
                {
                    // Texts inside a Button are skipped here, because they appear as that button's
                    // label instead.
                    if (c is TMP_Text text && text.enabled && !string.IsNullOrEmpty(text.text) && c.GetComponentInParent<Button>() == null)
                    {
                        // Newlines become spaces, so each canvas stays on one output line.
                        items.Add(text.text.Replace("\n", " "));
                    }
                    else if (c is Button button && button.interactable)
                    {
                        TMP_Text label = button.GetComponentInChildren<TMP_Text>();
                        // A button prints as "[ok_btn: OK]", or as "[ok_btn]" when it has no text
                        // child. Buttons that are not interactable are left out.
                        items.Add("[" + button.name + (label != null ? ": " + label.text : "") + "]");
                    }
                }
                Console.WriteLine("screen " + canvas.name + ": " + string.Join(" | ", items));
            }
        }
    }
}
