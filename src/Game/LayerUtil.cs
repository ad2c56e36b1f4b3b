/*
 * Named Unity layer indices, with helpers that build layer masks from them or tell whether a layer
 * is one of the player layers.
 */
using UnityEngine;

namespace Landador.Game
{
    public static class LayerUtil
    {

        public const int Default = 0;
        public const int DetectPlayer = 3;
        public const int Player = 6;
        public const int PlayerIgnoreCollision = 7;

        public const int AI = 8;

        public const int Interact = 10;

        public const int InteractView = 11;
        public const int View = 12;
        public const int Hear = 13;

        public const int Skill = 14;

        public const int Lighting = 15;

        public const int Threat = 16;

        /// <summary>
        /// 获取交互层级的layer mask
        /// </summary>
        public static LayerMask GetInteractLayerMask()
        {
            // Adding works because the bits are distinct: 1 + 1024 = 1025 selects Default and
            // Interact.
            return (1 << Default) + (1 << Interact);
        }

        /// <summary>
        /// Both player layers count, so the collision-ignoring variant is treated as the player
        /// too.
        /// </summary>
        public static bool IsPlayerLayer(this int layer)
        {
            return layer == Player || layer == PlayerIgnoreCollision;
        }

        /// <summary>
        /// 获取可见的层级的mask
        /// </summary>
        /// <returns></returns>
        public static LayerMask GetEntityLayerMask()
        {
            // 256 + 64 + 128 = 448 selects AI, Player and PlayerIgnoreCollision.
            return (1 << AI) + (1 << Player) + (1 << PlayerIgnoreCollision);
        }
    }
}
