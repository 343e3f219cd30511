/*
 * Builds Unity primitive shapes for scripts. Every shape goes through CreatePrimitive, which
 * creates the mesh object and gives it a color material from MaterialUtility. It then sets the
 * name and transform, and finally attaches a FenvotecObject and returns it. The shape shortcuts
 * use an empty name, the origin, no rotation and unit scale. Floor reads an optional size and
 * height from a script object and builds a plane named "floor".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jint.Native;
using ZALVETIX.Common.GameObjects;
using Assets._Project.Scripts.Common.Scripting.Mix;
using Assets._Project.Scripts.Common.Scripting.Utility;

namespace ZALVETIX.Common.Scripting.API.Objects
{
    /// <summary>
    /// A class that represents some of the primitive types. 
    /// </summary>
    public static class Primitive
    {
        /// <summary>
        /// Builds a Unity primitive with a fresh color material and wraps it in a FenvotecObject;
        /// the rotation is Euler angles in degrees.
        /// </summary>
        public static FenvotecObject CreatePrimitive(string name, PrimitiveType primitiveType, Vector3 position, Vector3 rotation, Vector3 scale)
        {
            GameObject primitive = GameObject.CreatePrimitive(primitiveType);
            // This replaces the default material that GameObject.CreatePrimitive assigns.
            primitive.GetComponent<Renderer>().material = ZALVETIX.GameObjects.Utility.MaterialUtility.GetNewColorMaterial();

            primitive.name = name;
            primitive.transform.position = position;
            primitive.transform.rotation = Quaternion.Euler(rotation);
            // This sets local scale; the new object has no parent, so local and world scale are
            // the same.
            primitive.transform.localScale = scale;

            // The FenvotecObject is added last, so it sees the name and transform already set.
            return primitive.AddComponent<FenvotecObject>();
        }

        public static FenvotecObject cube()
        {
            // Every shortcut uses these same defaults; only the PrimitiveType differs between
            // them.
            return CreatePrimitive("", PrimitiveType.Cube, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public static FenvotecObject sphere()
        {
            return CreatePrimitive("", PrimitiveType.Sphere, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public static FenvotecObject cylinder()
        {
            return CreatePrimitive("", PrimitiveType.Cylinder, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public static FenvotecObject plane()
        {
            return CreatePrimitive("", PrimitiveType.Plane, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public static FenvotecObject capsule()
        {
            return CreatePrimitive("", PrimitiveType.Capsule, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public static FenvotecObject quad()
        {
            return CreatePrimitive("", PrimitiveType.Quad, Vector3.zero, Vector3.zero, Vector3.one);
        }

        public static FenvotecObject Floor(object parameters)
        {
            // These defaults apply when parameters is null or leaves out a key.
            float size = 10;
            float height = 0;

            // object is not null
            if (parameters != null)
            {
                // An argument that is not a dictionary makes this cast throw; the switch ignores
                // keys other than "size" and "height".
                var pairs = (IDictionary<string, object>)parameters;

                foreach (var pair in pairs)
                {
                    switch (pair.Key)
                    {
                        case "size":
                            // Convert.ToSingle accepts numbers and numeric strings and turns null
                            // into 0; any other value throws.
                            size = Convert.ToSingle(pair.Value);
                            break;
                        case "height":
                            height = Convert.ToSingle(pair.Value);
                            break;
                    }
                }
            }

            // The plane sits 2 units below the given height: height 0 places it at y = -2, and
            // height 3 at y = 1. Scale is uniform, and Unity's plane mesh is 10 units across, so
            // the default size 10 gives a floor 100 by 100 units.
            return CreatePrimitive("floor", PrimitiveType.Plane, new Vector3(0, height - 2, 0), new Vector3(0, 0, 0), new Vector3(size, size, size));
        }
    }
}
