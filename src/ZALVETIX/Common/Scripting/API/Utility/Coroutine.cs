/*
 * Runs a script callback once per frame as a Unity coroutine until the callback returns false. A
 * nested singleton MonoBehaviour hosts the coroutines, and the static constructor creates a
 * GameObject carrying it the first time start is called.
 */
using System;
using System.Collections;
using Core.Utilities;
using Jint.Native;
using static Jint.JsValueExtensions;
using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Utility
{
    public static class Coroutine
    {
        static Coroutine()
        {
            new GameObject().AddComponent<CoroutineBehaviour>();
        }

        public static void start(Func<JsValue, JsValue[], JsValue> action)
        {
            Singleton<CoroutineBehaviour>.Instance.StartJsCoroutine(action);
        }

        class CoroutineBehaviour : Singleton<CoroutineBehaviour>
        {
            public void StartJsCoroutine(Func<JsValue, JsValue[], JsValue> action)
            {
                StartCoroutine(PerformAction(action));
            }

            private static IEnumerator PerformAction(Func<JsValue, JsValue[], JsValue> action)
            {
                var @continue = true;
                while (@continue)
                {
                    // The callback gets undefined as this and no arguments; its result is read
                    // with AsBoolean, so returning true keeps it running for the next frame.
                    @continue = action(JsValue.Undefined, new JsValue[0]).AsBoolean();
                    yield return null;
                }
            }
        }
    }   
}
