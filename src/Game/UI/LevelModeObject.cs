/*
 * Drives the level-mode overlay. It plays the "Next" animation with the current level number and
 * runs a callback when the animation's event fires. It also handles retry by fading a black image
 * in, reloading the level, and fading the image out.
 */
using PrimeTween;
using Landador.Event;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landador.Game.UI
{
    public class LevelModeObject : MonoBehaviour
    {
        public Animator animator;
        public TextMeshProUGUI[] levelTexts;
        public TweenSettings fadeInTweenSettings;
        public TweenSettings fadeOutTweenSettings;
        public Image black;

        private Action onLoad;

        private Tween retryTween;

        public void OnPlayLevelModeAnimation(Action onLoad)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            SetLevelShow();
            this.onLoad = onLoad;
            // Restarts the "Next" state from its start on layer 0, even if that state is already
            // playing.
            animator.Play("Next", 0, 0);
        }

        private void SetLevelShow()
        {
            foreach (var text in levelTexts)
            {
                // Replaces the digits at the end of the current text with the one-based level number.
                // Level index 9 shows "10".
                text.text = $"{text.text.TrimEnd("0123456789".ToCharArray())}{GG.levelIndex + 1}";
            }
        }

        /// <summary>
        /// Ignored while a fade is running. GG.isAnimation is raised for the fade-in so that input
        /// and the survival tick pause, and it is lowered once the reload has been dispatched.
        /// </summary>
        public void OnRetryClick()
        {
            if (retryTween.isAlive)
                return;

            GG.isAnimation = true;
            black.gameObject.SetActive(true);
            retryTween = Tween.Alpha(black, 0, 1, fadeInTweenSettings);
            retryTween.OnComplete(OnBlackFadeIn, true);
        }

        private void OnBlackFadeIn()
        {
            EventMgr.Inst.Dispatch(EventEnum.ReloadCurrentLevel);
            GG.isAnimation = false;

            retryTween = Tween.Alpha(black, 1, 0, fadeOutTweenSettings);
            retryTween.OnComplete(OnBlackFadeOut, true);
        }

        private void OnBlackFadeOut()
        {
            black.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called by an animation event. The callback is cleared before it runs, so it fires at
        /// most once per OnPlayLevelModeAnimation call even if the event fires again.
        /// </summary>
        public void AnimEvent_LoadNext()
        {
            if (onLoad == null)
                return;

            var action = onLoad;
            onLoad = null;
            action.Invoke();
        }
    }
}
