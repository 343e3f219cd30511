/*
 * Reports each physics collision or trigger entry on this GameObject as a FenvotecObject, stores
 * the latest one in CollisionToConsume, then passes it to the optional Action callback.
 */
using System;
using ZALVETIX.Common.Scripting.API.Objects;
using UnityEngine;

namespace ZALVETIX.Common.Scripting
{
    public class Collidable : MonoBehaviour
    {
        /// <summary>
        /// Overwritten on every collision or trigger entry, so it holds only the most recent
        /// object; nothing here clears it.
        /// </summary>
        public FenvotecObject CollisionToConsume { get; set; }
        
        public Action<FenvotecObject> Action { get; set; }

        public void OnCollisionEnter(Collision collision) 
        {
            var obj = collision.gameObject.GetComponent<FenvotecObject>();
            // Adds a FenvotecObject when missing, so Action never gets null; the component stays on
            // the other object.
            if (obj == null)
            {
                obj = collision.gameObject.AddComponent<FenvotecObject>();
            }
            
            // Stored before the callback runs, so Action can read the same object from
            // CollisionToConsume.
            CollisionToConsume = obj;
            Action?.Invoke(obj);
        }
        
        public void OnTriggerEnter(Collider collider)
        {
            var obj = collider.gameObject.GetComponent<FenvotecObject>();
            if (obj == null)
            {
                obj = collider.gameObject.AddComponent<FenvotecObject>();
            }
            
            CollisionToConsume = obj;
            Action?.Invoke(obj);
        }
    }
}
