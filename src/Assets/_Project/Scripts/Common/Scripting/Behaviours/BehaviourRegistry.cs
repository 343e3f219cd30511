using System;
using System.Collections.Generic;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Native.Symbol;
using ZALVETIX.Common;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;

namespace Assets._Project.Scripts.Common.Scripting.Behaviours
{
    /// <summary>
    /// Static state that outlives any single engine. Call Clear between script sessions.
    /// </summary>
    public static class BehaviourRegistry
    {
        private static Dictionary<string, Func<JsValue, JsValue[], JsValue>> behaviours
            = new Dictionary<string, Func<JsValue, JsValue[], JsValue>>();

        /// <summary>
        /// Keyed by MxBehaviour.uniqueId. Only instances in this table receive Update calls.
        /// </summary>
        private static Dictionary<Guid, MxBehaviour> behaviourInstances
            = new Dictionary<Guid, MxBehaviour>();

        public static void RemoveBehaviourInstance(MxBehaviour behaviourInstance)
        {
            behaviourInstances.Remove(behaviourInstance.uniqueId);
        }

        /// <summary>
        /// Register a behaviour implementation.
        /// Behaviours contain two functions:
        ///    init (parameters): Optional initialisation function.  When a behaviour is associated with an object, this function is invoked. 
        ///    update ():  Optional update function.  If this function is defined, it is invoked each frame
        ///
        /// The init function is invoked when a behaviour instance is created.
        ///
        /// For example:
        /// var behaviour = (args) => {
        ///     return {
        ///         init () {
        ///             console.log(args);
        ///         },
        ///         update() {
        ///         }
        ///     }       
        /// };
        /// BehaviourRegistry.RegisterBehaviour("MyBehaviour", behaviour);
        /// </summary>
        /// <param name="name">Reference name of the behaviour</param>
        /// <param name="makeBehaviour">The behaviour implementation</param>
        public static void RegisterBehaviour(string name, Func<JsValue,JsValue[], JsValue> makeBehaviour)
        {
            // Dictionary.Add throws if the name is already registered. Clear first to re-register.
            behaviours.Add(name, makeBehaviour);
        }

        internal static void DestroyBehaviour(JsValue behaviour)
        {
            var behaviourObject = behaviour.AsObject();
            // Assumes the JS object has a uniqueId property holding a Guid. An unknown id does
            // nothing.
            var uniqueId = (Guid)behaviourObject.Get("uniqueId").ToObject();
            if(behaviourInstances.ContainsKey(uniqueId))
            {
                var mxBehaviour = behaviourInstances[uniqueId];
                behaviourInstances.Remove(uniqueId);
                mxBehaviour.Destroy();
            }
        }
        
        public static JsValue CreateBehaviour(string name, params JsValue[] jsValues)
        {
            // Throws KeyNotFoundException for an unregistered name. The factory is called with an
            // undefined 'this'.
            var jsObject = behaviours[name].Invoke(JsValue.Undefined, jsValues);
            var behaviour = new MxBehaviour(jsObject);
            behaviourInstances.Add(behaviour.uniqueId, behaviour);
            return jsObject;
        }

        public static void Update(Engine engine, Object scriptArgs)
        {
            // Iterates over a snapshot, so update functions may create or destroy behaviours
            // without breaking the loop.
            foreach (var b in behaviourInstances.Values.ToArray())
            {
                var func = b.JsObject.AsObject().Get("update");
                if (func != JsValue.Null && func != JsValue.Undefined && func != null)
                {
                    // The argument is re-wrapped for each behaviour, and the behaviour is 'this'.
                    // Behaviours without an update function are skipped.
                    JsValue jsValue = JsValue.FromObject(engine, scriptArgs);
                    func.Call(b.JsObject, new[] { jsValue });
                }
            }
        }

        public static void Clear()
        {
            behaviours?.Clear();
            behaviourInstances?.Clear();
        }
    }
}
