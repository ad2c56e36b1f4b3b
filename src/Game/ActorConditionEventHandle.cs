/*
 * Keeps one result-returning callback per condition name and answers a query by invoking that
 * callback with the call's arguments wrapped in ActorParams. A name with no callback yields null,
 * and Count lets ActorUtility drop an empty handle.
 */
using System.Collections.Generic;

namespace Landador.Game
{

    public class ActorConditionEventHandle
    {
        private Dictionary<string, ActorResultEvent> actorResultEvents;

        public int Count { get => actorResultEvents.Count; }
        public ActorConditionEventHandle()
        {
            actorResultEvents = new Dictionary<string, ActorResultEvent>();
        }
        /// <summary>
        /// 条件验证
        /// </summary>
        public object GetResult(string eventName, object[] args)
        {
            // Unknown names return null instead of throwing; the GetResult extensions turn that
            // null into default(T) or false.
            if (actorResultEvents.TryGetValue(eventName, out ActorResultEvent handle))
            {
                return handle(new ActorParams(args));
            }
            return null;
        }
        public void RegisterResult(string eventName, ActorResultEvent action)
        {
            // Assignment overwrites any earlier callback.
            actorResultEvents[eventName] = action;
        }

        public void UnregisterResult(string eventName)
        {
            actorResultEvents.Remove(eventName);
        }

    }
}
