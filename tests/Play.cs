using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Landador.Example;
using Landador.Game;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Landador.Tests
{
    /// <summary>
    /// Drives the scenes as the start builds them, with the start's own commands. Each test ends
    /// with its animations run out, since the game keeps static state.
    /// </summary>
    public abstract class Play : IDisposable
    {
        private static readonly Dictionary<char, Color> pixels = new Dictionary<char, Color>
        {
            ['R'] = Color.red,
            ['G'] = Color.green,
            ['B'] = Color.blue,
            ['.'] = new Color(0, 0, 0, 0),
            ['h'] = new Color(1, 0, 0, 0.5f),
            ['g'] = new Color(0, 1, 0, 0.6f),
            ['y'] = new Color(1, 1, 0),
        };

        /// <summary>
        /// Loads the scene with a seeded Random, so that random boards are the same every run.
        /// </summary>
        protected static void Load(string scene)
        {
            UnityEngine.Random.InitState(1);
            Scenes.Register();
            SceneManager.LoadScene(scene);
            Engine.Frame();
        }

        protected static void Do(string command) => Host.Run(command);
        protected static void Wait(float seconds) => Engine.Run(seconds);

        /// <summary>
        /// Clicks the screen pixel over a world point: world (0,0) is pixel (800,500), a unit 100.
        /// </summary>
        protected static void Click(float x, float y) => Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", 800 + 100 * x, 500 + 100 * y));

        protected static GameObject Find(string name) => Engine.All().First(go => go.name == name);
        protected static T Find<T>(string name) => Find(name).GetComponent<T>();
        protected static string Text(string name) => Find<TMPro.TextMeshProUGUI>(name).text;

        /// <summary>
        /// The colour of each cube that holds a cell, by its cell.
        /// </summary>
        protected static Dictionary<Vector2Int, ColorType> Board()
        {
            return Find("Cubes").transform.Cast<Transform>().Select(t => t.gameObject).Where(cube => cube.GetVar<bool>("isOccupied"))
                .ToDictionary(cube => cube.GetVar<Vector2Int>("occupiedGrid"), cube => cube.GetVar<ColorType>("colorType"));
        }

        /// <summary>
        /// A level texture, top row first: R, G, B opaque, '.' clear, 'h' red at alpha 0.5, 'g'
        /// green at alpha 0.6, 'y' yellow.
        /// </summary>
        protected static Texture2D Level(params string[] rows)
        {
            var texture = new Texture2D(rows[0].Length, rows.Length);
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    texture.SetPixel(x, rows.Length - 1 - y, pixels[rows[y][x]]);
                }
            }
            return texture;
        }

        /// <summary>
        /// GameScene in level mode over these textures, with level 1 loaded and clickable.
        /// </summary>
        protected static void StartLevels(params Texture2D[] levels)
        {
            Load("GameScene");
            Find<GameControl>("GameControl").levelConfigTextures = levels;
            Do("press Start");
            Wait(2);
        }

        protected static string Output(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Stops a game still running, as GameControl would, and runs out its animations.
        /// </summary>
        public void Dispose()
        {
            Landador.Event.EventMgr.Inst.Dispatch(Landador.Event.EventEnum.StopGame);
            Engine.Run(3);
        }
    }
}
