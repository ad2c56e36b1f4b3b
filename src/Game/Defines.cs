/*
 * Shared byte enums for asset kinds and serialisable value kinds, plus delegate shapes for actor
 * callbacks that take an ActorParams and may return a value.
 */
using System;

namespace Landador.Game
{
    public enum AssetType : byte
    {
        None = 0,

        SceneGroup = 10,
    }

    public enum SerializeObjectType : byte
    {
        None = 0,
        Int,
        Float,
        String,
        Vector3,
        Quaternion,
        Bool,
    }

    #region declare

    public delegate void ActorEvent(ActorParams args);
    public delegate object ActorResultEvent(ActorParams args);
    public delegate object ActorVarEvent();

    #endregion
}
