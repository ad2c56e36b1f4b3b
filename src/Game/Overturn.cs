/*
 * Shakes the animation target when the actor receives the "overturn" message, setting
 * GG.isAnimation to true while the shake runs and back to false on completion.
 */
using PrimeTween;
using UnityEngine;

namespace Landador.Game
{
    public class Overturn : ActorComponent
    {
        public Transform animationTarget;
        public ShakeSettings shakeSettings;
        Tween tween;
        #region 模块函数

        protected override void OnConstruct()
        {
        }

        protected override void OnInit()
        {
            Register("overturn", OnOverturn);
        }

        protected override void OnRelease()
        {
            Unregister("overturn", OnOverturn);
            // Completing the tween rather than stopping it runs its OnComplete callback, so
            // GG.isAnimation is reset to false when the component is released mid-shake.
            if (tween.isAlive)
            {
                tween.Complete();
            }
        }
        #endregion

        #region 内部事件

        private void OnOverturn(ActorParams args)
        {
            TweenOverturn();
        }
        #endregion

        protected override void OnTick()
        {
        }

        private void TweenOverturn()
        {
            GG.isAnimation = true;
            tween = Tween.ShakeLocalPosition(animationTarget, shakeSettings);
            tween.OnComplete(() => { GG.isAnimation = false; }, warnIfTargetDestroyed: true);
        }
    }
}
