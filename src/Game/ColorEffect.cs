/*
 * Actor component that, on the triggerEffect event, steps its object's color and broadcasts
 * TriggerColorStep carrying the occupied grid cell, the effect width and height, and the new
 * color. It then raises onTrigger and holds GG.isAnimation true for freezeDuration seconds before
 * a delayed callback clears it.
 */
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public class ColorEffect : ActorComponent
    {

        public UnityEngine.Events.UnityEvent onTrigger;

        /// <summary>
        /// 触发颜色效果的宽度
        /// </summary>
        public int effectWidth = 1;

        /// <summary>
        /// 触发颜色效果的高度
        /// </summary>
        public int effectHeight = 1;

        /// <summary>
        /// 触发颜色特效时锁定游戏时间
        /// </summary>
        public float freezeDuration = 0.5f;
        protected override void OnConstruct()
        {

        }

        protected override void OnInit()
        {
            Register("triggerEffect", OnTriggerEffect);
        }

        protected override void OnRelease()
        {
            Unregister("triggerEffect", OnTriggerEffect);
        }

        private void OnTriggerEffect(ActorParams args)
        {
            // stepColor is dispatched before colorType is read, so the broadcast carries the color
            // after the step.
            this.Dispath("stepColor");
            var colorType = this.GetVar<ColorType>("colorType");
            // The cell comes from the occupiedGrid getter that Cube registers on the same object.
            var grid = this.GetVar<Vector2Int>("occupiedGrid");
            EventMgr.Inst.Dispatch<Vector2Int, int, int, ColorType>(EventEnum.TriggerColorStep, grid, effectWidth, effectHeight, colorType);

            onTrigger?.Invoke();
            // The flag stays set for freezeDuration seconds, until the callback queued below
            // clears it.
            GG.isAnimation = true;
            InvokeMgr.Inst.AddInvokeOnce(freezeDuration, () =>
            {
                GG.isAnimation = false;
            });

        }


        protected override void OnTick()
        {
        }


    }
}
