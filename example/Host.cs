// The host's part of the engine: it registers the scenes, runs frames and sends the player's input
// (keys, and pointer events on the UI) as the commands say.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CrystalHunt.Example
{
    /// <summary>
    /// Keeps no state of its own: every command looks objects up by name in whatever scene the
    /// engine has loaded, so Start has to run before the first Run.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Length of every simulated frame; Wait turns seconds into frames with it, so 0.5 s is
        /// round(0.5 × 60) = 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Clears the engine, registers the scenes and loads scene 0.</summary>
        public static void Start(int scene = 0)
        {
            Engine.Reset();
            // Scenes are registered before LoadScene so that the number passed in can be built;
            // Program calls this with the default, scene 0.
            Scenes.Register();
            Engine.LoadScene(scene);
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public static bool Run(string line)
        {
            // Splits on single spaces and drops empty pieces, so repeated spaces between words do
            // no harm; the first word picks the command and any words past those a command reads
            // are ignored.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing but still returns true, so input keeps being read.
            if (words.Length == 0) return true;
            // A missing argument becomes "", which the name lookups then report as not found and
            // Number reads as 0.
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "wait": Wait(Number(arg)); break;
                case "press": Key(arg, true); break;
                case "release": Key(arg, false); break;
                case "click": Click(arg); break;
                // The optional third word gives the seconds, 0.5 if absent; "hold jumpButton 2"
                // holds for 120 frames.
                case "hold": Hold(arg, words.Length > 2 ? Number(words[2]) : 0.5f); break;
                case "drag": Drag(arg, words.Length > 2 ? words[2] : ""); break;
                case "where":
                    // GameObject.Find only reaches active objects, hence the wording of the
                    // message; the position is followed by whatever Seen finds worth reporting.
                    GameObject go = GameObject.Find(arg);
                    Engine.Print(go == null ? "no active object " + arg : arg + " at " + go.transform.position + Seen(go));
                    break;
                case "online": WWW.reachable = true; break;
                // Only this returns false, which ends the read loop in Program.
                case "quit": return false;
                default: Engine.Print("unknown command " + words[0]); break;
            }
            return true;
        }

        static float Number(string text)
        {
            // The invariant culture makes "0.5" parse the same on every machine; text that does
            // not parse gives 0, so "wait abc" runs no frames.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0;
        }

        public static void Wait(float seconds)
        {
            // The count is rounded to the nearest whole frame: 0.5 s runs 30 frames, 0.005 s gives
            // 0.3 and runs none, and a negative time runs none.
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
        }

        static void Key(string name, bool pressed)
        {
            // The enum parse is case-sensitive, so "Space" matches and "space" is reported as
            // unknown; the key stays down until a release command, and no frame runs here.
            if (Enum.TryParse(name, out KeyCode key)) Input.SetKey(key, pressed);
            else Engine.Print("unknown key " + name);
        }

        /// <summary>A click, and the frame in which it happens.</summary>
        public static void Click(string name)
        {
            GameObject go = Press(name);
            if (go == null) return;
            // Passing true lets the Button's onClick fire between pointer-up and pointer-exit; the
            // frame after it lets the engine act on the click.
            Release(go, true);
            Engine.Frame(FrameTime);
        }

        public static void Hold(string name, float seconds)
        {
            // Down, then Wait's frames while held, then up with click false, so a hold never
            // invokes a Button's onClick; one more frame follows the release.
            GameObject go = Press(name);
            if (go == null) return;
            Wait(seconds);
            Release(go, false);
            Engine.Frame(FrameTime);
        }

        /// <summary>Down on FROM, a drag over TO, up, and the end of the drag, in the frame in which it happens.</summary>
        static void Drag(string from, string to)
        {
            // TO is looked up on its own; if it is missing or inactive, over is null and the drag
            // still runs on FROM.
            GameObject go = Press(from), over = GameObject.Find(to);
            if (go == null) return;
            var data = new PointerEventData { pointerEnter = over, selectedObject = go };
            // Begin, drag and end go to FROM and every ancestor, so a ScrollSnapRect above a level
            // icon receives them, while pointer-up goes to FROM alone; all four share one data
            // object with the same pointerEnter.
            foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(go)) h.OnBeginDrag(data);
            foreach (IDragHandler h in Handlers<IDragHandler>(go)) h.OnDrag(data);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (IEndDragHandler h in Handlers<IEndDragHandler>(go)) h.OnEndDrag(data);
            Engine.Frame(FrameTime);
        }

        // The handlers on the object and on the objects above it (the scroll view that it lies in).
        static List<T> Handlers<T>(GameObject go)
        {
            var found = new List<T>();
            // Walks from the object up to the root, so the object's own components come first,
            // then its parent's, and so on.
            for (Transform t = go.transform; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
            return found;
        }

        static GameObject Press(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Engine.Print("no active object " + name);
                return null;
            }
            // Any MoveButtonScript on the object or above it that is hidden blocks the press;
            // jumpButton, for one, lies under the controls panel, which Scenes creates hidden.
            foreach (MoveButtonScript move in Handlers<MoveButtonScript>(go))
            {
                if (move.display != MoveButtonScript.Display.hidden) continue;
                Engine.Print(name + " is hidden");
                return null;
            }
            var data = new PointerEventData { pointerEnter = go, selectedObject = go };
            // Enter before down, as a real pointer arrives; Release sends up, the click, then
            // exit, so hover ends last.
            foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            return go;
        }

        static void Release(GameObject go, bool click)
        {
            var data = new PointerEventData { pointerEnter = go, selectedObject = go };
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            Button button = go.GetComponent<Button>();
            // onClick runs only for a present, enabled Button and only on a click; objects without
            // a Button get the pointer events alone.
            if (click && button != null && button.enabled) button.onClick.Invoke();
            foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
        }

        /// <summary>What a player sees of the object, where there is something to see.</summary>
        static string Seen(GameObject go)
        {
            var seen = new List<string>();
            Renderer renderer = go.GetComponent<Renderer>();
            Graphic graphic = go.GetComponent<Graphic>();
            // Either a present but disabled Renderer or a present but disabled Graphic counts as
            // hidden.
            if (renderer != null && !renderer.enabled || graphic != null && !graphic.enabled) seen.Add("hidden");
            // A SpriteRenderer's sprite wins; otherwise the sprite of an Image, if the Graphic is
            // one.
            Sprite sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? (graphic as Image)?.sprite;
            if (sprite != null) seen.Add("sprite " + sprite.name);
            Color? color = go.GetComponent<SpriteRenderer>()?.color ?? graphic?.color;
            // White is the default tint, so only other colours are reported.
            if (color.HasValue && !color.Value.Equals(Color.white)) seen.Add("colour " + color.Value);
            if (renderer != null)
            {
                Material m = renderer.sharedMaterial;
                if (m.name != "") seen.Add("material " + m.name);
                // Every named colour the material holds is listed, then the texture offset when it
                // is not zero.
                foreach (var c in m.colors) seen.Add(c.Key + " " + c.Value);
                if (m.mainTextureOffset != Vector2.zero) seen.Add("offset " + m.mainTextureOffset);
            }
            Quaternion q = go.transform.rotation;
            // Angle about z taken from the quaternion: for a 90° turn, q = (0, 0, 0.7071, 0.7071),
            // giving atan2(1, 0) = 90.
            float z = (float)(Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.y * q.y + q.z * q.z)) * Mathf.Rad2Deg);
            // Values below 0.005 would print as 0.00 or -0.00, so they are left out.
            if (Math.Abs(z) >= 0.005f) seen.Add("rotation " + z.ToString("0.00", CultureInfo.InvariantCulture));
            Animator animator = go.GetComponent<Animator>();
            if (animator != null)
            {
                // Only the most recently set trigger is shown, and only bool parameters follow, in
                // lower case.
                if (animator.triggers.Count > 0) seen.Add("trigger " + animator.triggers[animator.triggers.Count - 1]);
                foreach (var p in animator.parameters)
                {
                    if (p.Value is bool) seen.Add(p.Key + " " + p.Value.ToString().ToLowerInvariant());
                }
            }
            if (go.GetComponent<ParticleSystem>()?.isPlaying == true) seen.Add("particles playing");
            // Either "" or ": " and the joined phrases, so "where" output reads "name at position:
            // hidden, sprite x".
            return seen.Count == 0 ? "" : ": " + string.Join(", ", seen);
        }
    }
}
