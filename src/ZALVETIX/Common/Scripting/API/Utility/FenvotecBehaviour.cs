/*
 * Carries the same three BehaviourRegistry pass-throughs as Behaviour under another script-facing
 * name: register stores a named factory, create builds from it with arguments, destroy removes
 * one.
 */
using System;
using Jint.Native;
using Assets._Project.Scripts.Common.Scripting.Behaviours;
using Jint;

namespace ZALVETIX.Common.Scripting.API.Utility
{
    public static class FenvotecBehaviour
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
