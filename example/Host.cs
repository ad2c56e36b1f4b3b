/*
 * Reads one typed command, splits it into words and acts on the first one. It drives Engine's
 * mouse and keys, invokes a button found by name, hands a number to Engine.Run, or prints a text
 * picture of the scene. Every command except wait is followed by exactly one Engine.Frame, so its
 * effect is stepped before the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Landador.Example
{
    /// <summary>
    /// The typed input: click, key, press, wait and show.
    /// </summary>
    public static class Host
    {
        public static void Run(string command)
        {
            // RemoveEmptyEntries drops runs of spaces, so an empty or all-space line gives no
            // words. FirstOrDefault then returns null, and the null case lets it pass to a plain
            // frame.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "click":
                    Engine.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0), true);
                    break;
                case "key":
                    Engine.SetKeyDown(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "press":
                    if (!Press(words[1]))
                    {
                        Console.WriteLine($"can't press {words[1]}");
                    }
                    break;
                case "wait":
                    // Returns instead of breaking, so no extra Engine.Frame follows; any stepping
                    // is left to Engine.Run.
                    Engine.Run(Number(words[1]));
                    return;
                case "show":
                    Console.Write(Show());
                    break;
                case null:
                    break;
                default:
                    Console.WriteLine($"unknown command: {command}");
                    break;
            }
            Engine.Frame();
        }

        /// <summary>
        /// Invariant culture reads a dot as the decimal point on any machine, so "2.5" is 2.5
        /// whatever the locale.
        /// </summary>
        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>
        /// Clicks the active button of that name unless a CanvasGroup on it or above it lets no
        /// raycast through.
        /// </summary>
        public static bool Press(string name)
        {
            // Objects are tried in Engine.All order. One with the name but no enabled, unblocked
            // Button is skipped, and a later object of the same name may win.
            Button button = Engine.All().Where(go => go.name == name && go.activeInHierarchy)
                .Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && !Blocked(b.transform));
            button?.onClick.Invoke();
            return button != null;
        }

        private static bool Blocked(Transform t)
        {
            // Walks from the button up to the root. Any CanvasGroup on the way with blocksRaycasts
            // false blocks it, while alpha alone, even 0, does not.
            return t != null && (t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.blocksRaycasts || Blocked(t.parent));
        }

        /// <summary>
        /// The scene's name; the camera's view, a character a world unit, each sprite as the first
        /// letter of its name (nearer ones on top); then the texts and the canvas groups' alpha.
        /// </summary>
        public static string Show()
        {
            Camera camera = Camera.main;
            float halfHeight = camera.orthographicSize;
            // With the scene's 1600 by 1000 screen and an orthographicSize of 5, halfWidth is 5 *
            // 1600 / 1000 = 8, so the picture has 10 rows of 16 columns.
            float halfWidth = halfHeight * Screen.width / Screen.height;
            char[][] rows = Enumerable.Range(0, (int)(2 * halfHeight)).Select(_ => new string('.', (int)(2 * halfWidth)).ToCharArray()).ToArray();
            var active = Engine.All().Where(go => go.activeInHierarchy).ToList();
            // Descending z draws far sprites first, so nearer ones, with smaller z, overwrite them
            // in a shared cell.
            foreach (SpriteRenderer renderer in active.SelectMany(go => go.GetComponents<SpriteRenderer>())
                .Where(r => r.enabled && r.sprite != null).OrderByDescending(r => r.transform.position.z))
            {
                Vector3 p = renderer.transform.position - camera.transform.position;
                int column = (int)Math.Floor(p.x + halfWidth);
                // Row 0 is the top edge. With the camera at the origin, a sprite at (-3, -2) lands
                // in column floor(-3 + 8) = 5 and row floor(5 + 2) = 7.
                int row = (int)Math.Floor(halfHeight - p.y);
                if (row >= 0 && row < rows.Length && column >= 0 && column < rows[row].Length)
                {
                    rows[row][column] = renderer.sprite.name[0];
                }
            }
            var text = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
            rows.ToList().ForEach(row => text.Append(row).Append('\n'));
            foreach (GameObject go in active)
            {
                go.GetComponents<Text>().ToList().ForEach(t => text.Append($"{go.name}: {t.text}\n"));
                go.GetComponents<TMPro.TextMeshProUGUI>().ToList().ForEach(t => text.Append($"{go.name}: {t.text}\n"));
                go.GetComponents<CanvasGroup>().ToList().ForEach(g => text.Append($"{go.name} alpha {g.alpha:0.##}\n"));
            }
            return text.ToString();
        }
    }
}
