/*
 * Holds game-wide static state that input, UI and mode logic read: the camera, the mode, the round
 * and step counters, the level index and an animation flag.
 */
using UnityEngine;

namespace Landador.Game
{
    public enum GameModeType : byte
    {
        Survival,   // 生存挑战
        Level,      // 关卡挑战
    }

    public static class GG
    {
        private static int animationCount;

        public static Camera mainCamera { get; set; }
        public static bool isAnimation
        {
            get
            {
                return animationCount > 0;
            }
            set
            {
                // Setting true adds one and setting false removes one, so overlapping animations
                // nest: true, true, false leaves the count at 1, which still reads as animating.
                animationCount += value ? 1 : - 1;
            }
        }
        public static GameModeType gameMode { get; set; }
        public static int round { get; set; }
        public static int stepOnRound { get; set; }
        public static int levelIndex { get; set; }
    }
}
