/*
 * Each frame, raycasts in 2D at the mouse to pick the collider under the cursor on the target
 * layers. The pick is cleared while animations play or when a survival round has no steps left. A
 * left click sends a "click" message to the picked object, if there is one.
 */
using UnityEngine;

namespace Landador.Game
{
    public class PlayerControl : MonoBehaviour
    {
        public LayerMask targetLayers;

        private Collider2D currentCollider;
        private Collider2D templateCollider;
        private RaycastHit2D templateHitInfo;

        private void Update()
        {
            templateHitInfo = CastByMousePosition();
            templateCollider = templateHitInfo.collider;

            if (GG.gameMode == GameModeType.Survival && GG.stepOnRound == 0)
                templateCollider = null;

            if (GG.isAnimation)
            {
                templateCollider = null;
            }

            if (templateCollider != currentCollider)
            {
                SetCurrentCollider(templateCollider);
            }

            if (Input.GetMouseButtonDown(0))
            {
                OnClickInput();
            }
        }

        private void OnClickInput()
        {
            if (currentCollider == null)
                return;

            currentCollider.gameObject.Dispatch("click");
        }

        private void SetCurrentCollider(Collider2D collider)
        {
            currentCollider = collider;
        }

        private RaycastHit2D CastByMousePosition()
        {
            Vector2 mouseWorldPos = GG.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction and a zero distance turn the cast into a point test at the cursor's
            // world position.
            return Physics2D.Raycast(mouseWorldPos, Vector2.zero, 0, targetLayers);
        }
    }
}
