// The example host: starts the game at scene 0 and plays it from commands read from standard input.
using System;
using UnityEngine;

namespace CrystalHunt.Example
{
    public static class Program
    {
        public static void Main()
        {
            Engine.Echo = true;
            Host.Start();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Host.Run(line)) { }
        }
    }
}
