/*
 * Login screen that fades its start panel out before dispatching StartGame with the chosen mode,
 * swaps between the start and developer panels by fading, and hides or shows itself on GameStart
 * and GameStop. All fades share one tween field: each button is ignored while a fade runs, and
 * starting a new fade stops the running one.
 */
using PrimeTween;
using Landador.Event;
using System;
using UnityEngine;

namespace Landador.Game.UI
{
    public class UIPageLogin : MonoBehaviour
    {
        public TweenSettings changeTweenSettings;
        public CanvasGroup startPanel;
        public CanvasGroup developerPanel;

        private Tween fadeTween;

        private void Awake()
        {
            // The developer panel takes pointer input only after its fade-in completes, and it
            // loses that input before its fade-out begins.
            developerPanel.blocksRaycasts = false;
        }

        private void Start()
        {
            EventMgr.Inst.Register(EventEnum.GameStart, OnGameStart);
            EventMgr.Inst.Register(EventEnum.GameStop, OnGameStop);
        }

        private void OnDestroy()
        {
            EventMgr.Inst.Unregister(EventEnum.GameStart, OnGameStart);
            EventMgr.Inst.Unregister(EventEnum.GameStop, OnGameStop);
        }

        private void OnGameStart()
        {
            gameObject.SetActive(false);
        }

        private void OnGameStop()
        {
            gameObject.SetActive(true);
            TweenFadeIn(startPanel, null);
        }

        public void OnStartClick()
        {
            // Clicks are ignored during any fade, so a double click cannot queue two StartGame
            // events.
            if (fadeTween.isAlive)
                return;

            TweenFadeOut(startPanel, () =>
            {
                // The mode travels as the event argument; this handler and SurvivalModeClick
                // differ only in this value.
                EventMgr.Inst.Dispatch(EventEnum.StartGame, GameModeType.Level);
            });
        }

        public void SurvivalModeClick()
        {
            if (fadeTween.isAlive)
                return;

            TweenFadeOut(startPanel, () =>
            {
                EventMgr.Inst.Dispatch(EventEnum.StartGame, GameModeType.Survival);
            });
        }

        public void OnDeveloperClick()
        {
            if (fadeTween.isAlive)
                return;

            TweenFadeOut(startPanel, () =>
            {
                TweenFadeIn(developerPanel, () =>
                {
                    developerPanel.blocksRaycasts = true;
                });
            });
        }

        public void OnCloseDeveloperPanelClick()
        {
            if (fadeTween.isAlive)
                return;

            developerPanel.blocksRaycasts = false;
            TweenFadeOut(developerPanel, () =>
            {
                TweenFadeIn(startPanel, null);
            });
        }

        private void TweenFadeIn(CanvasGroup canvasGroup, Action onFinish)
        {
            // A stopped tween does not run its OnComplete callback, so any chained next step, such
            // as dispatching StartGame, is dropped.
            if (fadeTween.isAlive)
            {
                fadeTween.Stop();
            }

            // Tweens from the group's current alpha up to 1, so an interrupted fade carries on
            // from where it stopped.
            fadeTween = Tween.Alpha(canvasGroup, 1, changeTweenSettings);
            if (onFinish != null)
            {
                fadeTween.OnComplete(onFinish, true);
            }
        }

        private void TweenFadeOut(CanvasGroup canvasGroup, Action onFinish)
        {
            if (fadeTween.isAlive)
            {
                fadeTween.Stop();
            }

            fadeTween = Tween.Alpha(canvasGroup, 0, changeTweenSettings);
            if (onFinish != null)
            {
                fadeTween.OnComplete(onFinish, true);
            }
        }
    }
}
