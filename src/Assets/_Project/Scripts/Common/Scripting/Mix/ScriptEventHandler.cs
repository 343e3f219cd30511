/*
 * Runs a per-instance message bus for script functions and wires Unity physics so a script
 * function hears collisions. Subscribe and Unsubscribe edit a list of listeners per message name,
 * and Broadcast calls each listed one in turn. AddOnCollision makes sure the object has a
 * collider, a Rigidbody and a Collidable, then points the Collidable's Action at the script
 * function.
 */
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Objects;
using System;
using System.Collections.Generic;
using UnityEngine;

using Jint;
using Jint.Pooling;
using Jint.Native;
using Jint.Native.Object;
using Jint.Native.Function;
using ZALVETIX.Common.Scripting.API.Input;

namespace Assets._Project.Scripts.Common.Scripting.Mix
{
    public class ScriptEventHandler
    {

        /// <summary>
        /// A list may hold the same listener more than once and stays in the table after it
        /// empties.
        /// </summary>
        Dictionary<string, List<JsValue>> messageSubscribers;


        public ScriptEventHandler()
        {
            if (messageSubscribers == null)
            {
                messageSubscribers = new Dictionary<string, List<JsValue>>();
            }
        }

        public void Subscribe(String messageName, JsValue listener)
        {
            if (!messageSubscribers.ContainsKey(messageName))
            {
                messageSubscribers.Add(messageName, new List<JsValue>());
            }
            // There is no duplicate check: subscribing one function twice makes each Broadcast
            // call it twice.
            messageSubscribers[messageName].Add(listener);
        }

        public void Unsubscribe(String messageName, JsValue listener)
        {
            if (messageSubscribers.ContainsKey(messageName))
            {
                if (messageSubscribers[messageName].Contains(listener))
                {
                    // List.Remove drops only the first match, so a listener subscribed twice needs
                    // two Unsubscribe calls.
                    messageSubscribers[messageName].Remove(listener);
                }
            }
        }

        public void Broadcast(String messageName, JsValue payload)
        {
            if (!messageSubscribers.ContainsKey(messageName))
            {
                return;
            }
            // Listeners get the message name and then the payload. The loop runs over a copy, so a
            // listener may subscribe or unsubscribe this message.
            foreach (var listener in messageSubscribers[messageName].ToArray())
            {
                listener.Call(new JsValue[] { (JsValue)messageName, payload });
            }
        }

        public void AddOnCollision(FenvotecObject obj, JsValue collisionEvent, bool onTrigger)
        {
            if ((collisionEvent == null) || (obj == null))
            {
                return;
            }

            var collider = obj.gameObject.GetComponent<Collider>();
            if (collider == null)
            {
                var bounds = GameObjectUtility.GetCombinedRendererBounds(obj.gameObject);
                var boxCollider = obj.gameObject.AddComponent<BoxCollider>();
                // World bounds become local collider units by dividing by scale: a width of 4 with
                // scale 2 gives size 2, which the transform scales back to 4. The center is the
                // offset from the object's position, scaled the same way.
                boxCollider.size = new Vector3(bounds.size.x * (1/ obj.scale.x), bounds.size.y * (1 / obj.scale.y), bounds.size.z * (1 / obj.scale.z));
                boxCollider.center = new Vector3((bounds.center.x - obj.position.x) / obj.scale.x,
                    (bounds.center.y - obj.position.y) / obj.scale.y, (bounds.center.z - obj.position.z) / obj.scale.z);
                collider = boxCollider;
            }
            if (onTrigger)
            {
                collider.isTrigger = true;
            }
            var rigidbody = obj.gameObject.GetComponent<Rigidbody>();
            if (rigidbody == null)
            {
                rigidbody = obj.gameObject.AddComponent<Rigidbody>();
            }

            // Gravity is turned off even on a Rigidbody that already existed, so the object does
            // not start falling once it takes part in collisions.
            rigidbody.useGravity = false;

            var collidable = obj.gameObject.GetComponent<Collidable>();
            if (collidable == null)
            {
                collidable = obj.gameObject.AddComponent<Collidable>();
            }
            // Assigning replaces any earlier handler, so only the latest collisionEvent per object
            // is called; the hit object is wrapped with the ScriptManager singleton's engine.
            collidable.Action = (hitObj) =>
            {
                var hit = JsValue.FromObject(Singleton<ScriptManager>.Instance.Engine, hitObj);
                collisionEvent.Call(new JsValue[] { hit });
            };
        }
    }
}
