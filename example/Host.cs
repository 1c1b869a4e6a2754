// The host's part of the engine: it registers the scenes, runs frames and sends the player's input
// (keys, and pointer events on the UI) as the commands say.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CrystalHunt.Example
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Clears the engine, registers the scenes and loads scene 0.</summary>
        public static void Start(int scene = 0)
        {
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(scene);
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "wait": Wait(Number(arg)); break;
                case "press": Key(arg, true); break;
                case "release": Key(arg, false); break;
                case "click": Click(arg); break;
                case "hold": Hold(arg, words.Length > 2 ? Number(words[2]) : 0.5f); break;
                case "where":
                    GameObject go = GameObject.Find(arg);
                    Engine.Print(go == null ? "no active object " + arg : arg + " at " + go.transform.position);
                    break;
                case "quit": return false;
                default: Engine.Print("unknown command " + words[0]); break;
            }
            return true;
        }

        static float Number(string text)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0;
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
        }

        static void Key(string name, bool pressed)
        {
            if (Enum.TryParse(name, out KeyCode key)) Input.SetKey(key, pressed);
            else Engine.Print("unknown key " + name);
        }

        /// <summary>A click, and the frame in which it happens.</summary>
        public static void Click(string name)
        {
            GameObject go = Press(name);
            if (go == null) return;
            Release(go, true);
            Engine.Frame(FrameTime);
        }

        public static void Hold(string name, float seconds)
        {
            GameObject go = Press(name);
            if (go == null) return;
            Wait(seconds);
            Release(go, false);
            Engine.Frame(FrameTime);
        }

        static GameObject Press(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Engine.Print("no active object " + name);
                return null;
            }
            var data = new PointerEventData { pointerEnter = go, selectedObject = go };
            foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            return go;
        }

        static void Release(GameObject go, bool click)
        {
            var data = new PointerEventData { pointerEnter = go, selectedObject = go };
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            Button button = go.GetComponent<Button>();
            if (click && button != null && button.enabled) button.onClick.Invoke();
            foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
        }
    }
}
