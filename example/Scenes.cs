/*
 * Builds the two scenes in code. Register sets the screen size and hands SceneManager one builder
 * per scene name; Program calls it before it loads Opening. Each builder creates its objects and
 * fills their components' fields by hand. Add<T> gives every component a fresh named object,
 * optionally under a parent, which is how Host.Press and Host.Show later find things by name.
 * Objects not meant to show, such as the pop sprite, the particles, the test cube and the cube,
 * are kept inactive or off camera.
 */
using System;
using System.IO;
using System.Linq;
using Landador.Game;
using Landador.Game.Test;
using Landador.Game.UI;
using PrimeTween;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Landador.Example
{
    /// <summary>
    /// The Opening and GameScene scenes, built in code as their scene files would hold them. Art
    /// and sound are blank placeholders named for what they are.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            // These sizes fix the aspect: with orthographicSize 5 the view spans 10 by 16 world
            // units, which Host.Show and ScreenToWorldPoint both use.
            Screen.width = 1600;
            Screen.height = 1000;
            SceneManager.Register("Opening", Opening);
            SceneManager.Register("GameScene", GameScene);
        }

        private static void Opening()
        {
            Add<Camera>("Main Camera");
            var opening = Add<Opening>("Opening");
            opening.startButton = Add<Button>("Start", opening.transform);
            opening.exitButton = Add<Button>("Exit", opening.transform);
            var score = Add<Score>("Score");
            // The text sits on the Score object itself, so Host.Show prints it as "Score: ...".
            score.scoreText = score.gameObject.AddComponent<Text>();

            // A prefab asset is not in the scene: this template is kept off camera instead.
            var pop = Add<SpriteRenderer>("BubblePop");
            pop.sprite = new Sprite { name = "Pop" };
            // x = 100 is far past the view's half-width of 8, so Show never draws it.
            pop.transform.position = new Vector3(100, 0, 0);
            for (int i = 0; i < 2; i++)
            {
                var bubble = Add<SpriteRenderer>("Bubble" + i);
                bubble.sprite = new Sprite { name = "Bubble" };
                bubble.transform.position = new Vector3(-3 + 6 * i, -2, 0);
                bubble.gameObject.AddComponent<BoxCollider2D>();
                bubble.gameObject.AddComponent<BubbleEffect>().replacementPrefab = pop.gameObject;
            }
        }

        private static void GameScene()
        {
            Add<Camera>("Main Camera").gameObject.AddComponent<App>();

            var grid = Add<Landador.Game.Grid>("Grid");
            var control = Add<GameControl>("GameControl");
            control.gridActor = grid.gameObject;
            control.cubePrefab = CubeTemplate();
            control.cubeParent = new GameObject("Cubes").transform;
            control.targetStepOnRound = 2;
            control.createGridOnRound = 5;
            // Every .png in the Levels folder beside the program is loaded. The ordinal sort makes
            // the order independent of culture and of how the folder lists its files, so
            // Level10.png comes before Level2.png because '1' sorts before '2'. A missing folder
            // makes Directory.GetFiles throw.
            control.levelConfigTextures = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Levels"), "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(LoadTexture).ToArray();

            // The mask has only the Interact bit set, the layer CubeTemplate puts each cube root
            // on, so it matches cube roots and not objects left on other layers.
            Add<PlayerControl>("PlayerControl").targetLayers = 1 << LayerUtil.Interact;

            var background = Add<SpriteRenderer>("Background");
            background.transform.position = new Vector3(0, 0, 10);
            var blur = Add<SpriteRenderer>("Blur", background.transform);
            var shaderTime = background.gameObject.AddComponent<BackgroundShaderTime>();
            shaderTime.backgorund = background;
            shaderTime.blur = blur;
            shaderTime.backgroundMaterial = new Material { name = "BackgroundMaterial" };
            shaderTime.speedTweenSettings = new TweenSettings<float> { startValue = 1, endValue = 0, settings = Seconds(1) };
            shaderTime.levelPassTweenSpeedSettings = new TweenSettings<float> { startValue = 1, endValue = 0, settings = Seconds(1.5f) };
            shaderTime.waveHeightOnStartLevel = Seconds(1);
            shaderTime.blurAlphaOnStartLevel = Seconds(1);
            var followColor = background.gameObject.AddComponent<BackgroundFollowColor>();
            followColor.backgorund = background;
            followColor.changeTweenSettings = Seconds(0.5f);

            var effects = Add<EffectControl>("EffectControl");
            // The array follows Enum.GetNames, which lists names in the order of their values.
            // Each object is made inactive straight away, so none of them is active once the scene
            // is built.
            effects.colorTypeToParticle = Enum.GetNames<ColorType>().Select(color =>
            {
                var particle = Add<ParticleSystem>(color + "Particle", effects.transform);
                particle.gameObject.SetActive(false);
                return particle;
            }).ToArray();

            Add<PlayBGMOnStart>("PlayBGMOnStart").bgmClip = new AudioClip { name = "Music" };

            var gridTest = Add<GridTest>("GridTest");
            gridTest.gridActor = grid.gameObject;
            gridTest.cubeTest = Add<SpriteRenderer>("TestCube").gameObject;
            gridTest.cubeTest.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Test" };
            gridTest.cubeTest.SetActive(false);

            Transform canvas = new GameObject("Canvas").transform;
            var login = Add<UIPageLogin>("UIPageLogin", canvas);
            login.changeTweenSettings = Seconds(0.3f);
            login.startPanel = Add<CanvasGroup>("StartPanel", login.transform);
            AddButton("Start", login.startPanel.transform, login.OnStartClick);
            AddButton("Survival", login.startPanel.transform, login.SurvivalModeClick);
            AddButton("Developer", login.startPanel.transform, login.OnDeveloperClick);
            login.developerPanel = Add<CanvasGroup>("DeveloperPanel", login.transform);
            // Alpha 0 hides the panel, but blocksRaycasts keeps its default, so Host.Press can
            // still reach Close.
            login.developerPanel.alpha = 0;
            AddButton("Close", login.developerPanel.transform, login.OnCloseDeveloperPanelClick);

            var main = Add<UIPageMain>("UIPageMain", canvas);
            var level = Add<LevelModeObject>("LevelMode", main.transform);
            main.levelMode = level.gameObject;
            main.levelModeObject = level;
            level.animator = level.gameObject.AddComponent<Animator>();
            // One clip named Next, one second long, whose event calls AnimEvent_LoadNext halfway
            // through, at 0.5 seconds.
            level.animator.clips = new[] { new AnimationClip { name = "Next", length = 1, events = new[] { new AnimationEvent { time = 0.5f, functionName = "AnimEvent_LoadNext" } } } };
            var levelText = Add<TextMeshProUGUI>("LevelText", level.transform);
            levelText.text = "Level 1";
            level.levelTexts = new[] { levelText };
            level.fadeInTweenSettings = Seconds(0.3f);
            level.fadeOutTweenSettings = Seconds(0.3f);
            AddButton("Retry", level.transform, level.OnRetryClick);
            level.black = Add<Image>("Black", level.transform);
            level.black.color = new Color(0, 0, 0, 0);
            level.black.gameObject.SetActive(false);
            main.survivalMode = new GameObject("SurvivalMode");
            // It carries no component, so it is made directly rather than through Add<T>.
            main.survivalMode.transform.SetParent(main.transform);
            main.stepOnRound = Add<TextMeshProUGUI>("StepText", main.survivalMode.transform);
        }

        /// <summary>
        /// The cube: a clickable root on the Interact layer, and a child that draws it and shakes.
        /// </summary>
        private static GameObject CubeTemplate()
        {
            // The collider is on the root, so a point hit returns the object that carries Cube,
            // the layer and the other scripts; the Body child only draws.
            var cube = Add<BoxCollider2D>("Cube").gameObject;
            cube.layer = LayerUtil.Interact;
            // Kept inactive, so neither a point query nor Host.Show sees it.
            cube.SetActive(false);
            var body = Add<SpriteRenderer>("Body", cube.transform);
            // One ShakeSettings value serves both the death shake and Overturn; as a struct it is
            // copied into each field.
            var shake = new ShakeSettings { strength = new Vector3(0.1f, 0.1f, 0), duration = 0.3f };
            var actor = cube.AddComponent<Cube>();
            actor.dieBeginSound = new AudioClip { name = "CubeDieBegin" };
            actor.dieSound = new AudioClip { name = "CubeDie" };
            actor.dieShakeTween = shake;
            var colorChange = cube.AddComponent<ColorChange>();
            colorChange.colorSetTarget = body;
            colorChange.colorSprites = Enum.GetNames<ColorType>().Select(color => new Sprite { name = color }).ToArray();
            cube.AddComponent<ColorEffect>();
            var overturn = cube.AddComponent<Overturn>();
            overturn.animationTarget = body.transform;
            overturn.shakeSettings = shake;
            return cube;
        }

        private static Texture2D LoadTexture(string path)
        {
            // The 2 by 2 size is only a start, since LoadImage gives the texture the image's own
            // size. The name is the file name without its extension: a file Levels/Level1.png
            // gives Level1.
            var texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(path) };
            texture.LoadImage(File.ReadAllBytes(path));
            return texture;
        }

        private static TweenSettings Seconds(float duration) => new TweenSettings { duration = duration };

        /// <summary>
        /// Each call makes a new object, so names can repeat; a null parent leaves it at the scene
        /// root.
        /// </summary>
        private static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        private static void AddButton(string name, Transform parent, Action onClick)
        {
            Add<Button>(name, parent).onClick.AddListener(onClick);
        }
    }
}
