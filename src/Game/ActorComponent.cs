/*
 * Gives actor scripts four lifecycle hooks, plus thin wrappers that pass event, variable and
 * result registration, dispatch and variable reads to extension methods on the component's own
 * GameObject. In the engine loop, OnConstruct runs when the object is awoken, which a scene load
 * holds back until the whole scene is built. OnInit runs on the component's first live frame,
 * before that frame's FixedUpdate and Update.
 */
using UnityEngine;

namespace Landador.Game
{
    /// <summary>
    /// Base of the actor scripts. Unity's messages run the hooks (Awake runs OnConstruct, Start
    /// runs OnInit, Update runs OnTick, OnDestroy runs OnRelease), and the helpers act on this
    /// component's own GameObject through ActorUtility.
    /// </summary>
    public abstract class ActorComponent : MonoBehaviour
    {
        private void Awake()
        {
            OnConstruct();
        }

        private void Start()
        {
            OnInit();
        }

        private void Update()
        {
            OnTick();
        }

        /// <summary>
        /// The engine loop sends OnDestroy only to components it has awoken, so OnRelease runs only
        /// where OnConstruct ran.
        /// </summary>
        private void OnDestroy()
        {
            OnRelease();
        }

        protected abstract void OnConstruct();
        protected abstract void OnInit();
        protected abstract void OnTick();
        protected abstract void OnRelease();

        /// <summary>
        /// Register and Unregister take the handler itself, while the Var and Result variants
        /// unregister by name alone.
        /// </summary>
        protected void Register(string eventName, ActorEvent actorEvent)
        {
            gameObject.Register(eventName, actorEvent);
        }

        protected void Unregister(string eventName, ActorEvent actorEvent)
        {
            gameObject.Unregister(eventName, actorEvent);
        }

        protected void RegisterVar(string valueName, ActorVarEvent actorVarEvent)
        {
            gameObject.RegisterVar(valueName, actorVarEvent);
        }

        protected void UnregisterVar(string valueName)
        {
            gameObject.UnregisterVar(valueName);
        }

        protected void RegisterResult(string conditionName, ActorResultEvent actorResultEvent)
        {
            gameObject.RegisterResult(conditionName, actorResultEvent);
        }

        protected void UnregisterResult(string conditionName)
        {
            gameObject.UnregisterResult(conditionName);
        }

        /// <summary>
        /// 向自身物体调度事件
        /// </summary>
        protected void Dispath(string eventName, params object[] args)
        {
            gameObject.Dispatch(eventName, args);
        }

        protected T GetVar<T>(string valueName)
        {
            return gameObject.GetVar<T>(valueName);
        }
    }
}
