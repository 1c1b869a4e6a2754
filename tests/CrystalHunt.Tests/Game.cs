// Plays the example's scenes through the host's commands and reads what the game printed and holds.
using System;
using System.Linq;
using CrystalHunt.Example;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CrystalHunt.Tests
{
    /// <summary>
    /// Drives the game only through the host's text commands and reads back objects, prefs and
    /// printed lines. Every helper acts on the one game that is currently running.
    /// </summary>
    static class Game
    {
        public static void Start(int scene) { Host.Start(scene); }

        /// <summary>Level n from its scene, run until the player has beamed in.</summary>
        public static PlayerScript Level(int n = 1)
        {
            // Level 1 is FirstLevelScene itself, so for example n = 5 starts FirstLevelScene + 4.
            Host.Start(Scenes.FirstLevelScene + n - 1);
            // 6.5 s covers the info screen, the fade and the beam-in. After 4 s the player is
            // still hidden, and by 6.5 s it is active.
            Play("wait 6.5");
            return MainScript.instance.player;
        }

        public static void Play(params string[] commands)
        {
            foreach (string command in commands) Host.Run(command);
        }

        // From the start door to the right over the pickups and captives, into the lever (which switches it).
        public static void ToLever() { Play("press RightArrow", "wait 9.5"); }

        /// <summary>Over the lever (switched on the way), then walking right for the given seconds.</summary>
        public static void PastLever(float seconds) { ToLever(); Play("press UpArrow", "wait " + seconds, "release RightArrow", "wait 0.3"); }

        /// <summary>Onto the upper ledge by a double jump, after walking the given seconds past the lever (5: x 40).</summary>
        public static void OnLedge(float seconds = 5)
        {
            PastLever(seconds);
            // Two UpArrow presses 0.35 s apart make the double jump, and the 1.5 s lets it land.
            Play("press UpArrow", "wait 0.35", "press UpArrow", "wait 1.5");
        }

        /// <summary>To the exit door, freeing the captives on the way.</summary>
        public static void ToExit() { PastLever(21); Play("wait 1"); }

        /// <summary>Walks (holding the arrow key) until the player passes x, then lets go and waits for it to stop.</summary>
        public static void WalkTo(float x)
        {
            // The direction is fixed once, from the start position. The key stays held until x is
            // passed, so the player ends past x, not on it.
            bool right = x > X("player");
            string key = right ? "RightArrow" : "LeftArrow";
            Play("press " + key);
            // The 6000-frame cap ends the loop when x is never reached. A blocked walk then
            // returns, and the caller's asserts decide.
            for (int i = 0; i < 6000 && (right ? X("player") < x : X("player") > x); i++) Engine.Frame(Host.FrameTime);
            Play("release " + key, "wait 0.4");
        }

        /// <summary>Runs frames until the condition holds, for at most the given seconds; whether it holds.</summary>
        public static bool Until(Func<bool> condition, float seconds)
        {
            // The frame count assumes 60 frames per second, so 10 s gives 600 frames. The
            // condition is checked once more so a final frame that made it true still counts.
            for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame(Host.FrameTime);
            return condition();
        }

        /// <summary>Over the lever without touching it, and onto the ledge at x 40, in the plant's view.</summary>
        public static void OnLedgeBeforeThePlant()
        {
            // Jumping at 8.3 s, before ToLever's 9.5 s, carries the player over the lever without
            // the contact that switches it.
            Play("press RightArrow", "wait 8.3", "press UpArrow", "wait 4.5", "release RightArrow", "wait 0.3");
            Play("press UpArrow", "wait 0.35", "press UpArrow", "wait 1.5");
        }

        /// <summary>The highest the object gets in the given seconds.</summary>
        public static float MaxY(string name, float seconds)
        {
            // With seconds <= 0 no frame runs, and float.MinValue comes back.
            float max = float.MinValue;
            for (int i = 0; i < seconds * 60; i++)
            {
                Engine.Frame(Host.FrameTime);
                // Axis 1 reads y, even though the helper is named X.
                max = Math.Max(max, X(name, 1));
            }
            return max;
        }

        /// <summary>
        /// Any axis other than 0 gives y. A missing or inactive object makes GameObject.Find return
        /// null, and the next access throws.
        /// </summary>
        public static float X(string name, int axis = 0)
        {
            Vector3 p = GameObject.Find(name).transform.position;
            return axis == 0 ? p.x : p.y;
        }

        public static LevelScript LevelState { get { return LevelScript.instance; } }
        public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static bool Printed(string line) { return Engine.Lines.Contains(line); }
        public static int Count(string line) { return Engine.Lines.Count(l => l == line); }
        public static void ClearLines() { Engine.Lines.Clear(); }
        public static bool Active(string name) { return GameObject.Find(name) != null; }
        public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
        public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }
        /// <summary>
        /// The (-1, -1) default tells an absent key apart from a saved (0, 0).
        /// </summary>
        public static Vector2 Saved(string key) { return PlayerPrefsX.GetVector2(key, new Vector2(-1, -1)); }
    }
}
