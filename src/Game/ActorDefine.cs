/*
 * Declares the three cube colours as byte values and two structs that bundle the settings and
 * enter/exit callbacks for a sphere-shaped or mesh-shaped trigger volume.
 */
using System;
using UnityEngine;

namespace Landador.Game
{
    public enum ColorType : byte
    {
        Red = 0,
        Green = 1,
        Blue = 2,
    }

    public struct SphereTriggerRangeInfo
    {
        public string name;
        public float radius;
        public Vector3 offset;
        public int layer;
        public Action<Collider> onTriggerEnter;
        public Action<Collider> onTriggerExit;
    }

    public struct MeshTriggerRangeInfo
    {
        public string name;
        public Mesh mesh;
        public int layer;
        public Action<Collider> onTriggerEnter;
        public Action<Collider> onTriggerExit;
    }
}
