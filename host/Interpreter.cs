/*
 * Drives a scene from text commands. The constructor resets the engine's static state and loads a
 * scene, and Run parses one line, performs it, then steps the engine one frame. Touch commands go
 * through Reach, which finds only objects under enabled canvases, and through Send, which delivers
 * pointer events to the nearest handlers up the parent chain. Show prints the tree of active
 * objects with each component's state and public fields. Done follows the engine's quit flag, and
 * once that is set Run ignores further lines.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>A player's typed commands (see the README): each runs, then one frame of the game runs.</summary>
    public class Interpreter
    {
        public Interpreter(int scene)
        {
            // The menu scene copies these two values into its own fields, so they are set before
            // the scene loads.
            Application.companyName = "Rentatro";
            Application.bundleIdentifier = "com.rentatro.survival";
            Engine.SceneBuilder = Scenes.Build;
            // The engine and input state are static, so they are reset here: not quit, normal time
            // scale, and all five named axes at rest.
            Engine.quit = false;
            Time.timeScale = 1;
            foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Jump" }) CrossPlatformInputManager.SetAxisValue(axis, 0);
            Engine.LoadScene(scene);
        }

        public bool Done => Engine.quit;

        public void Run(string line)
        {
            line = line.Trim();
            // Blank lines, lines starting with # and any line after quitting are skipped, and none
            // of them advances a frame.
            if (line.Length == 0 || line.StartsWith("#") || Done) return;
            Engine.StartScripts();
            var space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "tap": Tap(rest); break;
                case "drag": Drag(rest); break;
                case "axis":
                    // The value is what follows the last space, so an axis name may contain
                    // spaces: "axis Mouse X 0.5" sets Mouse X to 0.5. Parsing uses the invariant
                    // culture, so the decimal separator is a dot.
                    var cut = rest.LastIndexOf(' ');
                    CrossPlatformInputManager.SetAxisValue(rest.Substring(0, cut), float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture));
                    break;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                case "wait":
                    // Seconds become a frame count of at least one. With a FrameStep of 0.02,
                    // "wait 0.1" gives 5 frames: four run here and the fifth is the frame run
                    // after the switch.
                    var frames = Math.Max(1, (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameStep));
                    for (int i = 0; i < frames - 1 && !Done; i++) Engine.Frame();
                    break;
                case "show": Show(rest); break;
                default: Console.WriteLine("unknown command: " + line); return;
            }
            // Every recognised command, show included, ends with exactly one frame unless it made
            // the game quit.
            if (!Done) Engine.Frame();
        }

        /// <summary>The active object of that name or path that a finger can reach: under enabled canvases only.</summary>
        static GameObject Reach(string name)
        {
            // GetComponentsInParent includes the object itself, so an object that is itself a
            // canvas counts. An object under no canvas is never reachable, and neither is anything
            // below a disabled canvas, such as the menu Banner, whose own Canvas starts disabled.
            // The first match in FindAll's order wins.
            var go = Engine.FindAll(name).FirstOrDefault(g => g.GetComponentsInParent<Canvas>() is var canvases && canvases.Any() && canvases.All(c => c.enabled));
            if (go == null) Console.WriteLine(name + ": nothing to touch");
            return go;
        }

        static void Send<T>(GameObject go, Action<T> call)
        {
            // Bubbles up from go. The first object in the parent chain that has at least one
            // active handler of type T gets the call on each such handler, and nothing above it
            // does. A null go sends nothing, and a handler that is not a Behaviour always counts
            // as active.
            for (var t = go?.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers) Engine.Guard(() => call(h));
                return;
            }
        }

        static void Tap(string name)
        {
            var go = Reach(name);
            if (go == null) return;
            if (go.GetComponent<CoveredBy>()?.cover is GameObject cover && cover.activeInHierarchy) go = cover;
            var data = new PointerEventData();
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            // The click goes to the nearest Button on the object or its parents, after the pointer
            // events, and only if that button is active and enabled.
            var button = go.GetComponentInParent<Button>();
            if (button != null && button.isActiveAndEnabled) button.onClick.Invoke();
            Input.LiftPointer();
        }

        /// <summary>FROM down, drag, exit; TO enter, drop; FROM up; the pointer lifted for a frame; TO exit.</summary>
        void Drag(string names)
        {
            var parts = names.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var from = Reach(parts[0]);
            // With no second name, or one that Reach cannot find, to is null and Send skips its
            // enter, drop and exit.
            var to = parts.Length > 1 ? Reach(parts[1]) : null;
            if (from == null) return;
            var data = new PointerEventData();
            Send<IPointerDownHandler>(from, h => h.OnPointerDown(data));
            Send<IDragHandler>(from, h => h.OnDrag(data));
            Send<IPointerExitHandler>(from, h => h.OnPointerExit(data));
            Send<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
            Send<IDropHandler>(to, h => h.OnDrop(data));
            Send<IPointerUpHandler>(from, h => h.OnPointerUp(data));
            Input.LiftPointer();
            // This extra frame runs between the release and the final exit, so a drag takes two
            // frames, counting the one Run adds.
            Engine.Frame();
            Send<IPointerExitHandler>(to, h => h.OnPointerExit(data));
        }

        /// <summary>One line for each active object of that name or path and each active object below it.</summary>
        static void Show(string name)
        {
            var found = Engine.FindAll(name).ToList();
            if (found.Count == 0) Console.WriteLine(name + ": not in the scene");
            foreach (var go in found) Show(go, name);
        }

        /// <summary>
        /// The rotation is printed only when its Euler angles are not near zero. Only children
        /// active in their own right are listed, each under its parent's path plus /name.
        /// </summary>
        static void Show(GameObject go, string path)
        {
            var line = $"{path} {go.transform.position} {go.tag}";
            var turn = go.transform.rotation.eulerAngles;
            if (turn.magnitude > 0.01f) line += " turned " + turn;
            // Text, Image, Button, Canvas and Animator get their own formats before the general
            // MonoBehaviour case, which prints the type name and public fields. Button and Canvas
            // print "enabled" when on, and any other component prints nothing.
            foreach (var c in go.GetComponents<Component>())
                line += c switch
                {
                    Text t => $" | Text{Off(t)} \"{t.text}\"",
                    Image i => $" | Image{Off(i)} {i.sprite?.name ?? "-"}" + (i.sprite?.texture == null ? "" : $" {i.sprite.texture.width}x{i.sprite.texture.height}") + $" fill {i.fillAmount:0.00}" + (i.color.Equals(Color.white) ? "" : " " + i.color),
                    Button b => $" | Button{Off(b) ?? " enabled"}",
                    Canvas v => $" | Canvas{Off(v) ?? " enabled"}",
                    Animator a => $" | Animator {a.current?.name ?? "-"}" + string.Concat(a.bools.Select(p => $" {p.Key}={p.Value}"))
                        + string.Concat(a.triggers.Select(t => " " + t + "!")),
                    Renderer r => $" | Renderer{(r.enabled ? "" : " (disabled)")} offset {r.material.mainTextureOffset}",
                    MonoBehaviour m => $" | {m.GetType().Name}{Off(m)}" + Fields(m),
                    _ => ""
                };
            Console.WriteLine(line);
            foreach (Transform child in Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild))
                if (child.gameObject.activeSelf) Show(child.gameObject, path + "/" + child.name);
        }

        static string Off(Behaviour b) => b.enabled ? null : " (disabled)";

        /// <summary>
        /// Lists public instance fields, leaving out those declared on Behaviour itself. Items
        /// print as "name x value", collections holding items as a bracketed list, floats with up
        /// to two decimals (0.333 as 0.33, 100 as 100), strings in quotes, and ints, bools and
        /// enums as they are. Any other type is left out.
        /// </summary>
        static string Fields(MonoBehaviour m) => string.Concat(m.GetType().GetFields().Where(f => !f.IsStatic && f.DeclaringType != typeof(Behaviour)).Select(f =>
        {
            var v = f.GetValue(m);
            string text = v switch
            {
                Item item => Show(item),
                IEnumerable items when items.OfType<Item>().Any() => "[" + string.Join(", ", items.OfType<Item>().Select(Show)) + "]",
                float x => x.ToString("0.##", CultureInfo.InvariantCulture),
                string s => "\"" + s + "\"",
                int or bool or Enum => v.ToString(),
                _ => null
            };
            return text == null ? "" : $" {f.Name}={text}";
        }));

        /// <summary>
        /// An item with no name prints as "-".
        /// </summary>
        static string Show(Item item) => item.itemName == null ? "-" : $"{item.itemName} x {item.itemValue}";
    }
}
