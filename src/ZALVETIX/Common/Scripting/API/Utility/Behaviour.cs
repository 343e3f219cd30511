/*
 * Passes three script calls straight through to BehaviourRegistry: register stores a named factory
 * function, create builds a behaviour from a registered name with the given arguments, and destroy
 * removes a created behaviour.
 */
using System;
using Jint.Native;
using Assets._Project.Scripts.Common.Scripting.Behaviours;

namespace ZALVETIX.Common.Scripting.API.Utility
{
    public static class Behaviour
    {
        public static void register(string name, Func<JsValue, JsValue[], JsValue> makeBehaviour)
        {
            BehaviourRegistry.RegisterBehaviour(name, makeBehaviour);
        }

        public static JsValue create(string name, params JsValue[] jsValues)
        {
            return BehaviourRegistry.CreateBehaviour(name, jsValues);
        }

        public static void destroy(JsValue behaviour)
        {
            BehaviourRegistry.DestroyBehaviour(behaviour);
        }
    }   
}
