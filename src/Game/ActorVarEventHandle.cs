/*
 * Holds one value getter per variable name and reads a variable by invoking its getter and casting
 * the result to the requested type. Unknown names give default(T), and registering a name again
 * replaces its getter.
 */
using System.Collections.Generic;

namespace Landador.Game
{

    public class ActorVarEventHandle
    {
        private Dictionary<string, ActorVarEvent> actorValueEvents;

        public int Count { get => actorValueEvents.Count; }
        public ActorVarEventHandle()
        {
            actorValueEvents = new Dictionary<string, ActorVarEvent>();
        }
        /// <summary>
        /// 获取变量
        /// </summary>
        public T GetVar<T>(string eventName)
        {
            if (actorValueEvents.TryGetValue(eventName, out ActorVarEvent handle))
            {
                // The cast throws InvalidCastException when the getter's value cannot be unboxed
                // or cast to T.
                return (T)handle();
            }
            return default(T);
        }
        public void RegisterValue(string eventName, ActorVarEvent action)
        {
            actorValueEvents[eventName] = action;
        }

        public void UnregisterValue(string eventName)
        {
            actorValueEvents.Remove(eventName);
        }


    }
}
