/*
 * Angle clamping helpers that first fold Euler angles into [-180, 180]. The plain variant clamps
 * against a fixed range. The offset variant shifts both bounds by a current angle, folds them as
 * well, and then either clamps normally or, when the shifted range wraps across ±180, snaps an
 * angle lying outside the allowed arc to its nearer bound.
 */
using UnityEngine;

namespace Landador.Game
{
    public static class MathUtil
    {

        /// <summary>
        /// 基于良好定义的角度范围对欧拉角进行最简单的夹紧。
        /// </summary>
        /// <param name="eulerAngle">欧拉角。</param>
        /// <param name="minAngle">最小角度（包含）。</param>
        /// <param name="maxAngle">最大角度（包含）。</param>
        /// <returns>归一化-夹紧角度。</returns>
        public static float LimitEulerAngleByAngleRange(float eulerAngle, float minAngle, float maxAngle)
        {
            // 标准化当前角度到 [-180, 180] 范围
            eulerAngle = NormalizeAngle(eulerAngle);

            // 夹紧标准化后的角度到指定范围
            return Mathf.Clamp(eulerAngle, minAngle, maxAngle);
        }
        /// <summary>
        /// 将角度约束在一个特定范围内，同时考虑到一个给定的偏移量。
        /// </summary>
        /// <param name="eulerAngle">要约束的欧拉角。</param>
        /// <param name="minAngle">最小允许角度。</param>
        /// <param name="maxAngle">最大允许角度。</param>
        /// <param name="currentEulerAngle">应用于角度的当前偏移量。</param>
        /// <returns>给定偏移量下的归一化-夹紧角度。</returns>
        public static float LimitEulerAngleByAngleRangeWithOffset(float eulerAngle, float minAngle, float maxAngle, float currentEulerAngle)
        {
            // 标准化当前角度到 [-180, 180] 范围
            float normalizedEulerAngle = NormalizeAngle(eulerAngle);

            // 定义，结合偏移量计算最小和最大角度值并标准化它们到 [-180, 180] 范围
            float normalizedMinAngle = NormalizeAngle(minAngle + currentEulerAngle);
            float normalizedMaxAngle = NormalizeAngle(maxAngle + currentEulerAngle);

            // After folding, the range can wrap: bounds 150 and 210 with offset 0 become 150 and
            // -150, so min > max and the allowed arc passes through 180. The outside angles are
            // those strictly between max and min.
            if (normalizedMinAngle > normalizedMaxAngle)
            {
                if (normalizedEulerAngle < normalizedMinAngle && normalizedEulerAngle > normalizedMaxAngle)
                {
                    // Snaps to the bound with the smaller shortest signed angle: an angle of 20
                    // with bounds 150 and -150 gives deltas 130 and -170, so it becomes 150; a tie
                    // goes to the max bound.
                    float delta1 = Mathf.DeltaAngle(normalizedEulerAngle, normalizedMinAngle);
                    float delta2 = Mathf.DeltaAngle(normalizedEulerAngle, normalizedMaxAngle);
                    if (Mathf.Abs(delta1) < Mathf.Abs(delta2))
                    {
                        normalizedEulerAngle = normalizedMinAngle;
                    }
                    else
                    {
                        normalizedEulerAngle = normalizedMaxAngle;
                    }

                }
            }
            else
            {
                // Non-wrapping case: bounds -30 and 30 with offset 90 become 60 and 120, and an
                // angle of 10 is clamped to 60.
                normalizedEulerAngle = Mathf.Clamp(normalizedEulerAngle, normalizedMinAngle, normalizedMaxAngle);
            }


            return normalizedEulerAngle;
        }

        /// <summary>
        /// 通过限制其在 [-180, 180] 范围内来归一化角度（以度为单位）。
        /// </summary>
        /// <param name="angle">以度为单位的输入角度。</param>
        /// <returns>归一化角度。</returns>
        private static float NormalizeAngle(float angle)
        {
            // C# % keeps the sign of the dividend, so 450 % 360 = 90 and -450 % 360 = -90.
            angle %= 360f; // 限制在 [-360, 360] 范围内

            // 调整角度到 [-180, 180] 范围
            if (angle > 180f)
            {
                // For example 270 becomes -90; exactly 180 and -180 are left unchanged.
                angle -= 360f;
            }
            if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }
}
