/*
 * Extension methods that attach per-GameObject event, variable, condition and property registries,
 * held in four static dictionaries keyed by the GameObject. Register-style calls create an
 * object's handle on first use; Unregister-style calls drop the handle once its Count reaches
 * zero, and UnregisterAll removes every entry for the object at once. Read calls such as Dispatch,
 * GetVar and GetResult return a default when the object has no handle. Entries stay in the static
 * dictionaries until removed, which is why ColorChange and Cube unregister what they registered in
 * OnRelease.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Landador.Game
{
    public static class ActorUtility
    {

        /// <summary>
        /// Keyed by GameObject reference; each entry holds the object and its callbacks reachable
        /// until it is removed.
        /// </summary>
        private static Dictionary<GameObject, ActorEventHandle> actorEventHandles = new Dictionary<GameObject, ActorEventHandle>();
        private static Dictionary<GameObject, ActorVarEventHandle> actorVarEventHandles = new Dictionary<GameObject, ActorVarEventHandle>();

        private static Dictionary<GameObject, ActorConditionEventHandle> actorResultEventHandles = new Dictionary<GameObject, ActorConditionEventHandle>();

        /// <summary>
        /// Property managers are only ever added here; UnregisterAll is the one place that removes
        /// them.
        /// </summary>
        private static Dictionary<GameObject, PropertyMgr> actorPropertyMgrs = new Dictionary<GameObject, PropertyMgr>();
        public static void Register(this GameObject gameObject, string eventName, ActorEvent actorEvent)
        {
            // Lazy creation: the first registration for an object allocates its handle.
            if (!actorEventHandles.TryGetValue(gameObject, out ActorEventHandle handles))
            {
                handles = new ActorEventHandle();
                actorEventHandles.Add(gameObject, handles);
            }

            handles.Register(eventName, actorEvent);
        }

        public static void Unregister(this GameObject gameObject, string eventName, ActorEvent actorEvent)
        {
            if (!actorEventHandles.TryGetValue(gameObject, out ActorEventHandle handles))
            {
                return;
            }

            handles.Unregister(eventName, actorEvent);

            // Dropping an empty handle means a later Register starts afresh and released objects
            // do not pile up in the dictionary.
            if (handles.Count == 0)
            {
                actorEventHandles.Remove(gameObject);
            }
        }

        /// <summary>
        /// An event raised on an object with no registrations is dropped with no error.
        /// </summary>
        public static void Dispatch(this GameObject gameObject, string eventName, params object[] args)
        {
            if (!actorEventHandles.TryGetValue(gameObject, out ActorEventHandle handles))
            {
                return;
            }

            handles.Dispath(eventName, args);
        }

        public static void RegisterVar(this GameObject gameObject, string valueName, ActorVarEvent actorVarEvent)
        {
            if (!actorVarEventHandles.TryGetValue(gameObject, out ActorVarEventHandle handles))
            {
                handles = new ActorVarEventHandle();
                actorVarEventHandles.Add(gameObject, handles);
            }

            // Each variable name holds a single getter; registering the same name again replaces
            // it.
            handles.RegisterValue(valueName, actorVarEvent);
        }

        public static void UnregisterVar(this GameObject gameObject, string valueName)
        {
            if (!actorVarEventHandles.TryGetValue(gameObject, out ActorVarEventHandle handles))
            {
                return;
            }

            handles.UnregisterValue(valueName);

            if (handles.Count == 0)
            {
                actorVarEventHandles.Remove(gameObject);
            }
        }

        public static T GetVar<T>(this GameObject gameObject, string valueName)
        {
            if (!actorVarEventHandles.TryGetValue(gameObject, out ActorVarEventHandle handles))
            {
                return default(T);
            }

            // Gives default(T) for an unknown name; otherwise the getter's boxed result is cast to
            // T, which throws on a type mismatch.
            return handles.GetVar<T>(valueName);
        }

        public static FloatProperty RegisterFloatProperty(this GameObject gameObject, string propertyName, float val)
        {
            if (!actorPropertyMgrs.TryGetValue(gameObject, out PropertyMgr mgr))
            {
                mgr = new PropertyMgr();
                actorPropertyMgrs.Add(gameObject, mgr);
            }

            return mgr.CreateFloatProperty(propertyName, val);

        }

        public static BoolProperty RegisterBoolProperty(this GameObject gameObject, string propertyName, bool val)
        {
            if (!actorPropertyMgrs.TryGetValue(gameObject, out PropertyMgr mgr))
            {
                mgr = new PropertyMgr();
                actorPropertyMgrs.Add(gameObject, mgr);
            }

            return mgr.CreateBoolProperty(propertyName, val);

        }
        public static FloatProperty GetFloatProperty(this GameObject gameObject, string propertyName)
        {
            if (!actorPropertyMgrs.TryGetValue(gameObject, out PropertyMgr mgr))
            {
                return null;
            }

            // The lookup and its result for an unknown name are left to PropertyMgr.GetProperty.
            return mgr.GetProperty<FloatProperty>(propertyName);

        }

        public static BoolProperty GetBoolProperty(this GameObject gameObject, string propertyName)
        {
            if (!actorPropertyMgrs.TryGetValue(gameObject, out PropertyMgr mgr))
            {
                return null;
            }

            return mgr.GetProperty<BoolProperty>(propertyName);

        }

        public static T GetResult<T>(this GameObject gameObject, string conditionName, params object[] args)
        {
            if (!actorResultEventHandles.TryGetValue(gameObject, out ActorConditionEventHandle handles))
            {
                return default(T);
            }

            object result = handles.GetResult(conditionName, args);
            // A pattern match instead of a cast: a missing callback (null) or a result of another
            // type both give default(T). For example, a callback returning a boxed int 3 read
            // through GetResult<float> yields 0f, because a boxed int is not a float.
            return result is T value ? value : default(T);
        }

        public static bool GetResult(this GameObject gameObject, string conditionName, params object[] args)
        {
            if (!actorResultEventHandles.TryGetValue(gameObject, out ActorConditionEventHandle handles))
            {
                return false;
            }

            // Anything other than a boxed true counts as false, including the null returned for a
            // condition that was never registered.
            return handles.GetResult(conditionName, args) is bool result && result;
        }

        public static void RegisterResult(this GameObject gameObject, string conditionName, ActorResultEvent actorResultEvent)
        {
            if (!actorResultEventHandles.TryGetValue(gameObject, out ActorConditionEventHandle handles))
            {
                handles = new ActorConditionEventHandle();
                actorResultEventHandles.Add(gameObject, handles);
            }

            // Only one callback exists per condition; a second registration for the same name
            // replaces the first.
            handles.RegisterResult(conditionName, actorResultEvent);
        }

        public static void UnregisterResult(this GameObject gameObject, string conditionName)
        {
            if (!actorResultEventHandles.TryGetValue(gameObject, out ActorConditionEventHandle handles))
            {
                return;
            }

            handles.UnregisterResult(conditionName);

            if (handles.Count == 0)
            {
                actorResultEventHandles.Remove(gameObject);
            }
        }

        /// <summary>
        /// 注销物体身上所有事件
        /// </summary>
        /// <param name="gameObject"></param>
        public static void UnregisterAll(this GameObject gameObject)
        {
            // Removes each registry outright without consulting Count, so callbacks other
            // components registered on the same object are cleared as well.
            actorEventHandles.Remove(gameObject);
            actorVarEventHandles.Remove(gameObject);
            actorResultEventHandles.Remove(gameObject);
            actorPropertyMgrs.Remove(gameObject);

        }

        /// <summary>
        /// 尝试使物体上的某个组件启用
        /// </summary>
        public static void TryActiveComponent<T>(this GameObject gameObject) where T : Behaviour
        {
            // GetComponent returns the first matching component, so only that one is toggled;
            // Unity's overloaded != treats a destroyed component as null.
            T component = gameObject.GetComponent<T>();

            if (component != null)
            {
                component.enabled = true;
            }
        }

        /// <summary>
        /// 尝试使物体上的某个组件关闭
        /// </summary>
        public static void TryInactiveComponent<T>(this GameObject gameObject) where T : Behaviour
        {
            T component = gameObject.GetComponent<T>();

            if (component != null)
            {
                component.enabled = false;
            }
        }

    }
}
