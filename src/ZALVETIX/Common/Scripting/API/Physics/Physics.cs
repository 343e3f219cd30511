/*
 * Lets scripts cast a ray into the Unity physics scene and get back a HitInfo for what it struck,
 * or one built from an empty hit when nothing was struck, so the result is never null.
 */
using Jint;
using Jint.Native;
using ZALVETIX.Common;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting.API.Objects;
using UnityEngine;
using Vector = ZALVETIX.Common.Scripting.API.Objects.Vector;
using Assets._Project.Scripts.Common.Scripting.API.Physics;

namespace ZALVETIX.Common.Scripting.API.Physics
{
    public class Physics
    {
        public static HitInfo raycast(Vector startPosition, Vector direction, float maxDistance = 10000f)
        {
            HitInfo hitInfo = null;
            RaycastHit hit;
            if (UnityEngine.Physics.Raycast(startPosition, direction, out hit, maxDistance))
            {
                hitInfo = new HitInfo(hit, true, startPosition, direction);
            }
            else
            {
                // On a miss, hit holds the default RaycastHit left by Raycast, so the one-argument
                // constructor is used.
                hitInfo = new HitInfo(hit);
            }

            return hitInfo;
        }
    }
}
