/*
 * Actor component for a grid cube. It exposes isOccupied and occupiedGrid as actor variables,
 * records its cell on setOccupied, turns a click into overturn and triggerEffect events plus a
 * PlayerInteract broadcast, and on destroySelf plays a sound and shake, frees its cell and
 * destroys the GameObject after destroyDelay. GG.isAnimation is held true for startDelay after
 * creation and again through the destroy delay. Both paths that give up the cell dispatch
 * ReleaseGrid and then clear isOccupied, so the release is sent at most once.
 */
using PrimeTween;
using Landador.Event;
using Landador.Sound;
using UnityEngine;

namespace Landador.Game
{
    public class Cube : ActorComponent
    {
        public UnityEngine.Events.UnityEvent onDestroy;
        /// <summary>
        /// 死亡抖动配置
        /// </summary>
        public ShakeSettings dieShakeTween;


        /// <summary>
        /// 死亡开始音效
        /// </summary>
        public AudioClip dieBeginSound;

        /// <summary>
        /// 死亡音效
        /// </summary>
        public AudioClip dieSound;

        /// <summary>
        /// 开始延迟时间
        /// </summary>
        public float startDelay = 0.5f;

        /// <summary>
        /// 死亡延迟
        /// </summary>
        public float destroyDelay = 0.5f;

        /// <summary>
        /// 是否存放在网格中
        /// </summary>
        private bool isOccupied;

        /// <summary>
        /// 占据的网格位置
        /// </summary>
        private Vector2Int occupiedGrid;

        protected override void OnConstruct()
        {
            RegisterVar("isOccupied", () => { return isOccupied; });

            RegisterVar("occupiedGrid", () => { return occupiedGrid; });

            Register("setOccupied", OnSetOccupied);
            Register("click", OnClick);
            Register("destroySelf", OnDestroySelf);

            //出现之后开始一段延迟时间，之后就可以交互了
            GG.isAnimation = true;
            InvokeMgr.Inst.AddInvokeOnce(startDelay, () =>
            {
                GG.isAnimation = false;
            });
        }

        protected override void OnInit()
        {
        }
        protected override void OnRelease()
        {
            UnregisterVar("isOccupied");
            UnregisterVar("occupiedGrid");
            Unregister("setOccupied", OnSetOccupied);
            Unregister("click", OnClick);
            Unregister("destroySelf", OnDestroySelf);

            // Guarded by isOccupied, so a cube whose cell OnDestroySelf already freed does not
            // send ReleaseGrid a second time.
            if (isOccupied)
            {
                EventMgr.Inst.Dispatch(EventEnum.ReleaseGrid, occupiedGrid, gameObject);
                isOccupied = false;
            }
        }

        private void OnSetOccupied(ActorParams args)
        {
            this.isOccupied = true;
            // The cell must arrive as a boxed Vector2Int, because Get<T> casts without converting.
            this.occupiedGrid = args.Get<Vector2Int>(0);
        }

        private void OnClick(ActorParams args)
        {
            // overturn is dispatched first, then triggerEffect, whose handler in ColorEffect steps
            // the color.
            Dispath("overturn");
            Dispath("triggerEffect");
            EventMgr.Inst.Dispatch(EventEnum.PlayerInteract);
        }


        private void OnDestroySelf(ActorParams args)
        {
            if (dieBeginSound != null)
            {
                SoundMgr.Inst.PlayOnce(dieBeginSound);
            }

            this.onDestroy?.Invoke();

            GG.isAnimation = true;
            // GG.isAnimation stays true until OnDestroySelfDelayFinish clears it destroyDelay
            // seconds later.
            InvokeMgr.Inst.AddInvokeOnce(destroyDelay, OnDestroySelfDelayFinish);

            Tween.ShakeLocalPosition(transform, dieShakeTween);
            // The cell is released at once rather than after the delay, so it counts as free while
            // the shake plays.
            if (this.isOccupied)
            {
                EventMgr.Inst.Dispatch(EventEnum.ReleaseGrid, occupiedGrid, gameObject);
                this.isOccupied = false;
            }

        }

        private void OnDestroySelfDelayFinish()
        {
            GG.isAnimation = false;
            // CubeDestroy is sent before Destroy, which Unity carries out at the end of the frame,
            // so listeners still receive a live object.
            EventMgr.Inst.Dispatch(EventEnum.CubeDestroy, gameObject);
            if (dieSound != null)
            {
                SoundMgr.Inst.PlayOnce(dieSound);
            }
            
            GameObject.Destroy(gameObject);
        }


        protected override void OnTick()
        {
        }

    }
}
