/*
 * Actor component that shows one sprite from colorSprites on a SpriteRenderer and treats that
 * sprite's index as the current color. It answers the actor variable "colorType" with the index
 * cast to ColorType and handles four events: initColor and setColor apply a given color (setColor
 * also raises onSetColor), randomColor picks any index, and stepColor advances by one with
 * wrap-around. Everything registered in OnConstruct is removed again in OnRelease.
 */
using UnityEngine;

namespace Landador.Game
{
    public class ColorChange : ActorComponent
    {
        public UnityEngine.Events.UnityEvent onSetColor;

        /// <summary>
        /// 颜色设置目标
        /// </summary>
        public SpriteRenderer colorSetTarget;

        private int curColorIndex;

        /// <summary>
        /// 颜色精灵组
        /// </summary>
        public Sprite[] colorSprites;

        protected override void OnConstruct()
        {
            curColorIndex = 0;

            // The getter reads curColorIndex at call time, so readers such as ColorEffect get the
            // current color, not the one at registration.
            RegisterVar("colorType", () => { return (ColorType)curColorIndex; });

            Register("initColor", InitColor);
            Register("randomColor", OnRandomColor);
            Register("stepColor", OnStepColor);
            Register("setColor", OnSetColor);
        }

        protected override void OnInit()
        {
        }
        protected override void OnRelease()
        {
            UnregisterVar("colorType");

            Unregister("initColor", InitColor);
            Unregister("randomColor", OnRandomColor);
            Unregister("stepColor", OnStepColor);
            Unregister("setColor", OnSetColor);

        }

        private void InitColor(ActorParams args)
        {
            var colorType = args.Get<ColorType>(0);
            this.SetColor(colorType);
        }
        /// <summary>
        /// 当需要随机颜色的时候触发
        /// </summary>
        private void OnRandomColor(ActorParams args)
        {
            // The int overload of Random.Range excludes the upper bound, giving 0 to Length-1; the
            // current color can be picked again.
            ColorType colorType = (ColorType)UnityEngine.Random.Range(0, colorSprites.Length);
            SetColor(colorType);
        }

        /// <summary>
        /// 当需要颜色依顺序更新的时候触发
        /// </summary>
        private void OnStepColor(ActorParams args)
        {
            // Wraps to the first sprite: with 4 sprites, index 3 steps to (3 + 1) % 4 = 0.
            int nextIndex = (this.curColorIndex + 1) % colorSprites.Length;
            SetColor((ColorType)nextIndex);
        }

        private void OnSetColor(ActorParams args)
        {
            var colorType = args.Get<ColorType>(0);
            this.SetColor(colorType);
            this.onSetColor?.Invoke();
        }


        protected override void OnTick()
        {
        }

        private void SetColor(ColorType colorType)
        {
            this.curColorIndex = (int)colorType;
            // The enum value doubles as the array index, so every ColorType used must fall within
            // colorSprites.
            this.colorSetTarget.sprite = this.colorSprites[this.curColorIndex];
        }

    }
}
