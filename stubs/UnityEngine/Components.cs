// Stand-in for the Unity engine, not Unity itself: camera, rendering, 2D physics, textures, audio,
// particles and animation. Audio and particles are devices here: each prints a line when it plays.
using System;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first enabled camera of the scene.
        /// </summary>
        public static Camera main => Engine.All().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// Orthographic: the screen's height spans twice orthographicSize world units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel, centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal bool OverlapPoint(Vector2 point)
        {
            Vector3 centre = transform.position + (Vector3)offset;
            return Mathf.Abs(point.x - centre.x) <= size.x * transform.localScale.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y * transform.localScale.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// A point query at origin, whatever the direction and distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D { collider = Hit(origin, layerMask) };
        }

        /// <summary>
        /// The enabled box collider on the mask's layers under the point that is nearest the
        /// camera.
        /// </summary>
        internal static Collider2D Hit(Vector2 point, int layerMask)
        {
            return Engine.All().Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.GetComponents<BoxCollider2D>())
                .Where(c => c.enabled && c.OverlapPoint(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }

    public class Texture2D : Object
    {
        private Color[] pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        private void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// y = 0 is the bottom row; coordinates outside are clamped.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        internal void Load(ImageResult image)
        {
            Resize(image.Width, image.Height);
            for (int i = 0; i < pixels.Length; i++)
            {
                // The image's rows run from the top; the texture's from the bottom.
                int source = ((height - 1 - i / width) * width + i % width) * 4;
                pixels[i] = new Color(image.Data[source] / 255f, image.Data[source + 1] / 255f, image.Data[source + 2] / 255f, image.Data[source + 3] / 255f);
            }
        }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Decodes a PNG or JPG into the texture, which takes the image's size.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            try
            {
                tex.Load(ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] {clip?.name} plays{(loop ? ", looping," : "")} at volume {volume}");
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine($"[sound] {oneShot.name} plays once");
        }
    }

    /// <summary>
    /// Plays on awake.
    /// </summary>
    public class ParticleSystem : Component
    {
        private void Awake()
        {
            Console.WriteLine($"[particle] {name} plays at {transform.position}");
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// Its clips stand in for the controller: each is a state of its own name. A clip's events call
    /// the named method on this object's scripts as the clip passes their time.
    /// </summary>
    public class Animator : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];

        private AnimationClip current;
        private float time;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = clips.FirstOrDefault(c => c.name == stateName);
            time = current == null ? 0 : normalizedTime * current.length;
        }

        private void Update()
        {
            if (current == null)
            {
                return;
            }
            AnimationClip clip = current;
            float previous = time;
            time = Math.Min(time + Time.deltaTime, clip.length);
            bool ended = time >= clip.length;
            if (ended)
            {
                current = null;
            }
            foreach (AnimationEvent e in clip.events.Where(e => e.time >= previous && (e.time < time || ended)).ToList())
            {
                gameObject.components.ToList().ForEach(c => c.SendMessage(e.functionName));
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}
