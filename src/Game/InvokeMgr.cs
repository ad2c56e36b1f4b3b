using System;
using System.Collections.Generic;
using UnityEngine;

namespace Landador.Game
{
    /// <summary>
    /// Delayed calls on game time, driven by App: an action added with AddInvokeOnce runs once, on
    /// the first Tick after its delay has passed.
    /// </summary>
    public class InvokeMgr
    {
        public static InvokeMgr Inst { get; } = new InvokeMgr();

        private List<(float time, Action action)> invokes;

        public void Ctor()
        {
            invokes = new List<(float time, Action action)>();
        }

        public void Init()
        {
            invokes.Clear();
        }

        /// <summary>
        /// Due actions leave the list before any of them runs, so one that adds another is safe;
        /// the new one waits for a later Tick.
        /// </summary>
        public void Tick()
        {
            var due = invokes.FindAll(invoke => invoke.time <= Time.time);
            invokes.RemoveAll(invoke => invoke.time <= Time.time);
            foreach (var invoke in due)
            {
                invoke.action();
            }
        }

        /// <summary>
        /// Nothing runs on the fixed step: every invoke is timed by Tick.
        /// </summary>
        public void FixedUpdate()
        {
        }

        /// <summary>
        /// Pending actions are dropped without running.
        /// </summary>
        public void Release()
        {
            invokes.Clear();
        }

        public void AddInvokeOnce(float seconds, Action action)
        {
            invokes.Add((Time.time + seconds, action));
        }
    }
}
