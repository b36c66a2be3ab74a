using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: lays out the game's objects, then reads one typed line at a time, each followed
    /// by one frame, until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Layout.Build();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                Engine.Try(() => Commands.Type(line));
                Engine.Step();
            }
        }
    }
}
