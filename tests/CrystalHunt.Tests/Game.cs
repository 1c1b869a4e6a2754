// Plays the example's scenes through the host's commands and reads what the game printed and holds.
using System.Linq;
using CrystalHunt.Example;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CrystalHunt.Tests
{
    static class Game
    {
        public static void Start(int scene) { Host.Start(scene); }

        /// <summary>Level n from its scene, run until the player has beamed in.</summary>
        public static PlayerScript Level(int n = 1)
        {
            Host.Start(Scenes.FirstLevelScene + n - 1);
            Play("wait 6.5");
            return MainScript.instance.player;
        }

        public static void Play(params string[] commands)
        {
            foreach (string command in commands) Host.Run(command);
        }

        public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

        public static bool Printed(string line) { return Engine.Lines.Contains(line); }

        public static int Count(string line) { return Engine.Lines.Count(l => l == line); }

        public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    }
}
