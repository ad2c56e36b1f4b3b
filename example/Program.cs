using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Landador.Example
{
    /// <summary>
    /// Plays Unity's part: registers the scenes, loads Opening and runs one typed command a line
    /// (see README), each followed by a frame, until quit, the end of the input or Application.Quit.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene("Opening");
            Engine.Frame();
            string line;
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Host.Run(line.Trim());
            }
        }
    }
}
