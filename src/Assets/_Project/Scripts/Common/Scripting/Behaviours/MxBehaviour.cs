using System;
using Jint;
using Jint.Native;

namespace Assets._Project.Scripts.Common.Scripting.Behaviours
{
    /// <summary>
    /// One behaviour instance: the script object a registered behaviour returned, with optional
    /// init and update functions.
    /// </summary>
    public class MxBehaviour
    {
        public Guid uniqueId { get; } = Guid.NewGuid();

        public JsValue JsObject { get; }

        // Gives the script object this instance's uniqueId, then runs its init function, if any,
        // with the object as 'this'.
        public MxBehaviour(JsValue jsObject)
        {
            JsObject = jsObject;
            if (jsObject == null || !jsObject.IsObject())
            {
                return;
            }

            var obj = jsObject.AsObject();
            // BehaviourRegistry.DestroyBehaviour reads this back to find the instance.
            obj.Set("uniqueId", JsValue.FromObject(obj.Engine, uniqueId));

            var init = obj.Get("init");
            if (init.IsCallable())
            {
                init.Call(jsObject, Array.Empty<JsValue>());
            }
        }

        // Out of the registry's table, the instance gets no more update calls.
        public void Destroy()
        {
            BehaviourRegistry.RemoveBehaviourInstance(this);
        }
    }
}
