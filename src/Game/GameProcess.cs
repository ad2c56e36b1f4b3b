/*
 * Base for a game mode's lifecycle. The owner injects the grid actor, cube prefab and cube parent,
 * then calls Init, calls Tick each frame, and finally calls Release; these forward to the
 * subclass's OnInit, OnTick and OnRelease.
 */
using Landador.Event;
using UnityEngine;

namespace Landador.Game
{
    public abstract class GameProcess
    {
        protected GameObject gridActor { get; private set; }
        protected GameObject cubePrefab { get; private set; }
        protected Transform cubeParent { get; private set; }

        public void Inject(GameObject gridActor, GameObject cubePrefab, Transform cubeParent)
        {
            this.gridActor = gridActor;
            this.cubePrefab = cubePrefab;
            this.cubeParent = cubeParent;
        }

        public void Init()
        {
            OnInit();
        }

        public void Release()
        {
            OnRelease();
        }

        public void Tick()
        {
            OnTick();
        }

        /// <summary>
        /// Ends the game by raising StopGame rather than tearing itself down, so the owner stops
        /// and releases it.
        /// </summary>
        protected void ProcessOver()
        {
            EventMgr.Inst.Dispatch(EventEnum.StopGame);
        }


        protected abstract void OnInit();
        protected abstract void OnRelease();
        protected abstract void OnTick();
    }
}
