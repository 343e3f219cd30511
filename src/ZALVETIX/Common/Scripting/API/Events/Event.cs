/*
 * Lets scripts subscribe and unsubscribe listener functions by event name and broadcast a payload
 * to them. Each call is passed unchanged to the script manager's single event handler, so all
 * scripts share its listeners.
 */
using Jint;
using Jint.Native;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;

namespace ZALVETIX.Common.Scripting.API.Events
{
    public class Event
    {
        public static void subscribe(string eventName, JsValue listener)
        {
            Singleton<ScriptManager>.Instance.ScriptEventHandler.Subscribe(eventName, listener);
        }

        public static void unsubscribe(string eventName, JsValue listener)
        {
            Singleton<ScriptManager>.Instance.ScriptEventHandler.Unsubscribe(eventName, listener);
        }

        public static void broadcast(string eventName, JsValue payload)
        {
            Singleton<ScriptManager>.Instance.ScriptEventHandler.Broadcast(eventName, payload);
        }
    }
}
