/*
 * Tints the background sprite toward the colour of each triggered colour step. The
 * TriggerColorStep event supplies a ColorType, which is mapped to a Unity colour, given the
 * configured alpha, and faded in by a PrimeTween colour tween that replaces any tween still
 * running.
 */
using PrimeTween;
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public class BackgroundFollowColor : MonoBehaviour
    {
        /// <summary>
        /// Alpha applied to every target colour, so with the default 0.01 the tint stays nearly
        /// transparent.
        /// </summary>
        public float alpha = 0.01f;
        public SpriteRenderer backgorund;
        public TweenSettings changeTweenSettings;

        Tween tween;
        private void Start()
        {
            EventMgr.Inst.Register<Vector2Int, int, int, ColorType>(EventEnum.TriggerColorStep, OnTriggerColorStep);
        }

        private void OnDestroy()
        {
            EventMgr.Inst.Unregister<Vector2Int, int, int, ColorType>(EventEnum.TriggerColorStep, OnTriggerColorStep);
            if (tween.isAlive)
            {
                tween.Stop();
            }
        }

        private void OnTriggerColorStep(Vector2Int point, int width, int height, ColorType colorType)
        {
            StartTween(colorType);
        }

        private void StartTween(ColorType colorType)
        {
            // Stopping the live tween first keeps two tweens from writing the same sprite colour
            // at once.
            if (tween.isAlive)
            {
                tween.Stop();
            }
            Color color = ColorTypeToColor(colorType);
            color.a = alpha;
            tween = Tween.Color(backgorund, color, changeTweenSettings);
        }

        private Color ColorTypeToColor(ColorType colorType)
        {
            switch(colorType)
            {
                case ColorType.Red: return Color.red;
                    case ColorType.Green: return Color.green;
                    case ColorType.Blue: return Color.blue;
            }
            // Any ColorType other than Red, Green or Blue falls back to black.
            return Color.black;
        }
    }
}
