/*
 * Static helpers for coroutine tweens of position, uniform scale and X scale, for fitting an
 * object's rendered size to a target, for measuring combined bounds, and for easing an object onto
 * another transform. The tweens advance t by a fixed fraction per physics step so motion runs at
 * the given speed, then snap to the end value. The callback overloads run the basic tween as a
 * nested coroutine and invoke the callback once it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects
{
    public class GameObjectUtility
    {
        public static IEnumerator MoveFromTo(Transform objectToMove, Vector3 from, Vector3 to, float speed, bool disappearAtEnd)
        {
            // Fraction of the path covered per fixed step: distance 2, speed 1 and fixedDeltaTime
            // 0.02 give 0.01, about 100 steps or 2 seconds. When from equals to, a positive speed
            // makes step infinite and the loop runs once.
            float step = (speed / (from - to).magnitude) * Time.fixedDeltaTime;
            float t = 0;
            // t can pass 1 on the last step; Lerp clamps it, and the final assignment snaps
            // exactly to the target.
            while (t <= 1.0f)
            {
                t += step;
                objectToMove.localPosition = Vector3.Lerp(from, to, t);
                yield return new WaitForFixedUpdate();
            }
            // Visibility is set before the final snap, so a hidden object still ends at the target
            // position.
            objectToMove.gameObject.SetActive(!disappearAtEnd);
            objectToMove.localPosition = to;
        }

        public static IEnumerator MoveFromTo(Transform objectToMove, Vector3 from, Vector3 to, float speed, System.Action callback, bool disappearAtEnd)
        {
            // Yielding the inner enumerator runs it to completion as a nested coroutine before the
            // callback fires.
            yield return MoveFromTo(objectToMove, from, to, speed, disappearAtEnd);
            callback();
        }

        public static IEnumerator ScaleFromTo(Transform objectToScale, Vector3 from, Vector3 to, float speed)
        {
            // Same timing as MoveFromTo, with the speed measured as the length of the scale
            // change.
            float step = (speed / (from - to).magnitude) * Time.fixedDeltaTime;
            float t = 0;
            while (t <= 1.0f)
            {
                t += step;
                objectToScale.localScale = Vector3.Lerp(from, to, t);
                yield return new WaitForFixedUpdate();
            }
            objectToScale.localScale = to;
        }

        public static IEnumerator ScaleFromTo(Transform objectToScale, Vector3 from, Vector3 to, float speed, System.Action callback)
        {
            yield return ScaleFromTo(objectToScale, from, to, speed);
            callback();
        }

        public static IEnumerator ScaleSidewaysFromTo(Transform objectToScale, float xFrom, float xTo, float speed, System.Action callback)
        {
            yield return ScaleSidewaysFromTo(objectToScale, xFrom, xTo, speed);
            callback();
        }
        public static IEnumerator ScaleSidewaysFromTo(Transform objectToScale, float xFrom, float xTo, float speed)
        {
            // Only the X difference sets the duration; Y and Z are reread each step and kept.
            float step = (speed / (Mathf.Abs(xFrom - xTo))) * Time.fixedDeltaTime;
            float t = 0;
            while (t <= 1.0f)
            {
                t += step;
                objectToScale.localScale = new Vector3(Mathf.Lerp(xFrom, xTo, t), objectToScale.localScale.y, objectToScale.localScale.z);


                // The texture tiling follows the width at twice the X scale, so a scale of 1.5
                // tiles 3 times. The offset is half the previous tiling, negated: tiling 2 gives
                // offset -1.
                Renderer renderer = objectToScale.GetComponent<Renderer>();
                if (renderer != null)
                {
                    Vector2 _prevScale = objectToScale.GetComponent<Renderer>().material.mainTextureScale;
                    renderer.material.mainTextureScale = new Vector2(objectToScale.transform.localScale.x * 2, _prevScale.y);

                    Vector2 _offset = renderer.material.mainTextureOffset;
                    renderer.material.mainTextureOffset = new Vector3(-0.5f * _prevScale.x, _offset.y);
                }
                yield return new WaitForFixedUpdate();
            }
            objectToScale.localScale = new Vector3(xTo, objectToScale.localScale.y, objectToScale.localScale.z);
        }

        /// <summary>
        /// Scales uniformly so the largest world-space bounds dimension becomes targetSize; bounds
        /// (2, 1, 0.5), scale 1 and target 0.4 give a scale of 0.2 on every axis.
        /// </summary>
        public static void ScaleToFill(GameObject obj, float targetSize)
        {
            Bounds bounds = GetCombinedRendererBounds(obj);

            float x = bounds.size.x;
            float y = bounds.size.y;
            float z = bounds.size.z;
            var scale = obj.transform.localScale;

            float maxSize = Mathf.Max(Mathf.Max(x, y), z);
            scale.x = targetSize * scale.x / maxSize;
            scale.y = targetSize * scale.y / maxSize;
            scale.z = targetSize * scale.z / maxSize;


            // Empty bounds make maxSize 0 and the division infinite, in which case the scale falls
            // back to one.
            obj.transform.localScale = (float.IsInfinity(scale.x) || float.IsInfinity(scale.y) || float.IsInfinity(scale.z)) ? Vector3.one : scale;
        }


        /// <summary>
        /// Uses a TextMeshPro's bounds when the object has one; otherwise it returns the
        /// world-space box around every renderer in the hierarchy, or an empty box at the origin
        /// when there are none.
        /// </summary>
        public static Bounds GetCombinedRendererBounds(GameObject gameObject)
        {
            TextMeshPro textMesh = gameObject.GetComponent<TextMeshPro>();
            if (textMesh != null)
            {
                return textMesh.bounds;
            }

            if (gameObject.GetComponentInChildren<Renderer>() == null)
            {
                Debug.Log("No Renderer, Returning Empty Bounds");
                return new Bounds();
            }

            // Seeded with the first renderer's box and then grown by every renderer, the first
            // included, which changes nothing.
            Bounds bounds = gameObject.GetComponentInChildren<Renderer>().bounds;

            var renderers = gameObject.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
            {
                bounds.Encapsulate(renderer.bounds);
            }
            return bounds;
        }
        /// <summary>
        /// Same pattern as the renderer version but uses each MeshFilter's mesh bounds, which are
        /// in that mesh's own local space.
        /// </summary>
        public static Bounds GetCombinedMeshBounds(GameObject gameObject)
        {
            TextMeshPro textMesh = gameObject.GetComponent<TextMeshPro>();
            if (textMesh != null)
            {
                return textMesh.bounds;
            }

            var meshFilter = gameObject.GetComponentInChildren<MeshFilter>();
            if (meshFilter == null || meshFilter.mesh == null)
            {
                return new Bounds();
            }

            Bounds bounds = meshFilter.mesh.bounds;

            var meshes = gameObject.GetComponentsInChildren<MeshFilter>();
            foreach (var mesh in meshes)
            {
                bounds.Encapsulate(mesh.mesh.bounds);
            }
            return bounds;
        }


        // Used for animating an object towards a transform
        public static void MoveTowardsTransform(Transform ourTransform, ref Vector3 moveVelocity, Transform otherTransform)
        {
            // Already attached and centred: it only zeroes the velocity and leaves rotation
            // untouched.
            if (otherTransform == ourTransform.parent)
            {
                if (ourTransform.localPosition.Equals(Vector3.zero))
                {
                    moveVelocity = Vector3.zero;
                    return;
                }
            }
            
            
            // Reparenting keeps the world pose, so the object eases in from where it was rather
            // than jumping.
            ourTransform.SetParent(otherTransform);
            if (ourTransform.localPosition.Equals(Vector3.zero))
            {
                moveVelocity = Vector3.zero;
            } else
            {
                // Each frame covers deltaTime times 6 of the remaining offset, about 10 percent at
                // 60 frames per second, so the offset shrinks steadily; the zero check uses exact
                // equality.
                ourTransform.localPosition = Vector3.Slerp(ourTransform.localPosition, Vector3.zero, Time.deltaTime * 6);
            }
            ourTransform.localRotation = Quaternion.Slerp(ourTransform.localRotation, Quaternion.identity, Time.deltaTime * 6);
        }

        /// <summary>
        /// Returns the element nearest the main camera, keeping the earlier one on ties; an empty
        /// array throws at the first index.
        /// </summary>
        public static Transform CheckClosestTransform(Transform ourTransform, Transform[] transforms)
        {
            Transform goal = transforms[0];
            for(int i = 0; i < transforms.Length; i++)
            {
                var otherTrans = transforms[i];
                if (Vector3.Distance(Camera.main.transform.position, otherTrans.position) < Vector3.Distance(Camera.main.transform.position, goal.position))
                {
                    goal = otherTrans;
                }
            }
            return goal;
        }
    }
}
