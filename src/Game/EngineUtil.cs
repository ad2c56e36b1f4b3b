/*
 * Transform and LayerMask helper extensions: they create a child object with an identity local
 * transform, destroy all children, test a layer bit in a mask, and set one layer on an object and
 * its children.
 */
using UnityEngine;

namespace Landador.Game
{
    public static class EngineUtil
    {

        /// <summary>
        /// 在父物体下生成一个本地旋转和缩放为单位值的物体
        /// 其父物体层级为默认层级
        /// </summary>
        public static GameObject NewGameObjectOnThis(this Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            // SetParent with the default worldPositionStays keeps the world pose, so the local
            // values are reset afterwards to sit exactly on the parent.
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// 移除transform下的所有子物体
        /// </summary>
        /// <param name="transform"></param>
        public static void DeleteAllChild(this Transform transform)
        {
            // Counts down so indices stay valid; Destroy is deferred to the end of the frame, so
            // childCount does not drop right after the call.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// 判断mask是否包含某个层级
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static bool IsContainsLayer(this LayerMask mask, int layer)
        {
            // For layer 10 this tests bit 1 << 10 = 1024 against the mask's implicit int value.
            return (mask & (1 << layer)) != 0;
        }

        /// <summary>
        /// 设置所有子物体与父物体的层级为同一层级
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="layer"></param>
        public static void SetAllChildLayer(this Transform transform, int layer)
        {

            transform.gameObject.layer = layer;
            // Iterating a Transform visits only its direct children, so grandchildren keep their
            // own layer.
            foreach (Transform item in transform)
            {
                item.gameObject.layer = layer;
            }
        }
    }
}
