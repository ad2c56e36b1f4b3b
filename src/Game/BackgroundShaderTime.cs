/*
 * Advances a custom time value on the background material and changes how fast it runs and how the
 * waves look in response to game events. Update adds frame time scaled by speed to _CustomTime.
 * Player interaction and level-mode animation events play a float tween that blends speed between
 * speedDefault and speedRush. Game start and stop fade the blur sprite's alpha and tween
 * _WaveHeight between the start and default heights. Because the material is shared state, Start
 * and OnDestroy both write the default wave height and blur alpha back.
 */
using PrimeTween;
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public class BackgroundShaderTime : MonoBehaviour
    {
        /// <summary>
        /// Starting value for the time fed to _CustomTime; it is set again on each Start.
        /// </summary>
        public float initTime = 42.0f;
        public float speed = 1.0f;

        public float speedDefault = 1.0f;
        public float speedRush = 2.0f;

        public float waveHeightOnDefault = 0.5f;
        public float waveHeightOnStart = 0.25f;

        public SpriteRenderer backgorund;
        public Material backgroundMaterial;

        public SpriteRenderer blur;

        public TweenSettings<float> speedTweenSettings;
        public TweenSettings<float> levelPassTweenSpeedSettings;
        public TweenSettings waveHeightOnStartLevel;

        public TweenSettings blurAlphaOnStartLevel;
        public float blurAlphaOnStart = 1.0f;
        public float blurAlphaOnDefault = 0.0f;


        /// <summary>
        /// Accumulated shader time, which grows by deltaTime times speed each frame while a
        /// background sprite is assigned.
        /// </summary>
        float time;
        Tween tween;
        Tween waveHeightTween;

        // Start is called before the first frame update
        void Start()
        {
            backgroundMaterial.SetFloat("_WaveHeight", waveHeightOnDefault);
            blur.color = new Color(1, 1, 1, blurAlphaOnDefault);

            time = initTime;
            backgroundMaterial.SetFloat("_CustomTime", time);
            // Without a background sprite, no events are registered and Update does nothing, so
            // the material keeps the values written above.
            if (null == backgorund)
                return;
            EventMgr.Inst.Register(EventEnum.PlayerInteract, OnPlayerInteract);
            EventMgr.Inst.Register<System.Action>(EventEnum.PlayLevelModeAnimation, OnPlayLevelModeAnimation);
            EventMgr.Inst.Register(EventEnum.GameStart, OnGameStart);
            EventMgr.Inst.Register(EventEnum.GameStop, OnGameStop);
        }

        private void OnDestroy()
        {
            // Restores the default wave height and blur alpha so the material does not keep values
            // that were set during play.
            backgroundMaterial.SetFloat("_WaveHeight", waveHeightOnDefault);
            blur.color = new Color(1, 1, 1, blurAlphaOnDefault);

            if (tween.isAlive)
            {
                tween.Stop();
            }
            waveHeightTween.Stop();
            EventMgr.Inst.Unregister(EventEnum.PlayerInteract, OnPlayerInteract);
            EventMgr.Inst.Unregister<System.Action>(EventEnum.PlayLevelModeAnimation, OnPlayLevelModeAnimation);
            EventMgr.Inst.Unregister(EventEnum.GameStart, OnGameStart);
            EventMgr.Inst.Unregister(EventEnum.GameStop, OnGameStop);
        }

        private void OnPlayerInteract()
        {
            PlaySpeedTween(speedTweenSettings);
        }

        private void OnPlayLevelModeAnimation(System.Action onLoad)
        {
            PlaySpeedTween(levelPassTweenSpeedSettings);
        }

        private void OnGameStart()
        {
            Tween.Alpha(blur, blurAlphaOnStart, blurAlphaOnStartLevel);
            // The wave height tween starts from the material's current value, so a start
            // interrupting a stop animates smoothly. The wave height tween replaces the one before
            // it and is stopped on destroy, so it never writes the shared material after the reset.
            waveHeightTween.Stop();
            waveHeightTween = Tween.Custom(backgroundMaterial.GetFloat("_WaveHeight"), waveHeightOnStart, waveHeightOnStartLevel, (height) =>
            {
                backgroundMaterial.SetFloat("_WaveHeight", height);
            });
        }

        private void OnGameStop()
        {
            Tween.Alpha(blur, blurAlphaOnDefault, blurAlphaOnStartLevel);
            waveHeightTween.Stop();
            waveHeightTween = Tween.Custom(backgroundMaterial.GetFloat("_WaveHeight"), waveHeightOnDefault, waveHeightOnStartLevel, (height) =>
            {
                backgroundMaterial.SetFloat("_WaveHeight", height);
            });
        }

        /// <summary>
        /// The tween value is used as the Lerp factor, which Mathf.Lerp clamps to 0..1. For
        /// example, with speedDefault 1 and speedRush 2, a value of 0.5 gives speed 1.5.
        /// </summary>
        private void PlaySpeedTween(TweenSettings<float> tweenSettings)
        {
            if (tween.isAlive)
            {
                tween.Stop();
            }
            tween = Tween.Custom(tweenSettings, (rate) =>
            {
                speed = Mathf.Lerp(speedDefault, speedRush, rate);
            });
        }


        // Update is called once per frame
        void Update()
        {
            if (null == backgorund)
                return;
            // At speed 2 the shader time runs twice as fast as real time, and at speed 0 it holds
            // still.
            time += Time.deltaTime * speed;
            backgroundMaterial.SetFloat("_CustomTime", time);
        }
    }
}
