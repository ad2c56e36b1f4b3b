/*
 * Maps each event name to a multicast ActorEvent delegate. Register chains callbacks onto a name,
 * Unregister takes one off and drops the name once none remain, and Dispath invokes the whole
 * chain with the arguments wrapped in ActorParams. Count is the number of names holding callbacks,
 * which ActorUtility checks to discard empty handles.
 */
using System.Collections.Generic;

namespace Landador.Game
{
    public class ActorEventHandle
    {
        private Dictionary<string, ActorEvent> actorEvents;

        public int Count { get => actorEvents.Count; }
        public ActorEventHandle()
        {
            actorEvents = new Dictionary<string, ActorEvent>();
        }
        /// <summary>
        /// 事件调度
        /// </summary>
        public void Dispath(string eventName, params object[] args)
        {
            ActorEvent handle;
            if (actorEvents.TryGetValue(eventName, out handle))
            {
                handle(new ActorParams(args));
            }
        }
        /// <summary>
        /// 注册事件
        /// </summary>
        public void Register(string eventName, ActorEvent action)
        {
            ActorEvent oldHandle;
            if (actorEvents.TryGetValue(eventName, out oldHandle))
            {
                // Combining appends, so callbacks run in registration order, and the same delegate
                // registered twice runs twice.
                actorEvents[eventName] += action;
            }
            else
            {
                actorEvents[eventName] = action;
            }
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        public void Unregister(string eventName, ActorEvent action)
        {
            if (actorEvents.TryGetValue(eventName, out ActorEvent handle))
            {
                handle -= action;
                // Delegate subtraction gives null once the last callback is gone; removing the key
                // then keeps Count equal to the number of live names.
                if (handle != null)
                {
                    actorEvents[eventName] = handle;
                }
                else
                {
                    actorEvents.Remove(eventName);
                }
            }
        }

    }
}
