/*
 * Wraps a FenvotecObject in an edit box: SetFenvotecObject centres and scales the box on the
 * object's renderer bounds and parents the object under the container, so it follows the box.
 * xFlag and zFlag record whether the object has real extent on those axes and raise flagsChanged,
 * which TransformBoxMenu uses to choose menu positions. TranslateHandle uses the shared
 * isManipulating flag so it will not start a drag while one is active. Closing runs a script
 * callback set through config, or else disableTransformBox.
 */
using ZALVETIX.Common.Scripting.API.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using UnityEngine;
using Color = UnityEngine.Color;

namespace ZALVETIX.Common.GameObjects
{
    public class TransformBox : MonoBehaviour
    {
        [SerializeField] private GameObject glassBox;
        [SerializeField] private GameObject frameGroup;
        [SerializeField] private GameObject cornerGroup;
        [SerializeField] private GameObject rotateHandleGroup;
        [SerializeField] private GameObject faceGroup;
        [SerializeField] private GameObject IExhibitableContainer;
        [SerializeField] private GameObject editMenuParents;

        internal FenvotecObject mObject { get; set; }
        /// <summary>
        /// Script callback from config options; when null, DoOnClose falls back to
        /// disableTransformBox.
        /// </summary>
        private Func<Jint.Native.JsValue, Jint.Native.JsValue[], Jint.Native.JsValue> configuredOnClose;

        // Parameters that can be modified by user
        public Color frameColor = Color.blue;
        public Color cornerColor = Color.blue;
        public Color rotateHandleColor = Color.blue;


        /// <summary>
        /// Starts with an empty handler, so raising it works before anyone subscribes.
        /// </summary>
        internal event EventHandler flagsChanged = (a,b) => {};

        private bool _xFlag = true;
        /// <summary>
        /// False when the object's x size was clamped in nonTrivialize; the event fires only when
        /// the value really changes.
        /// </summary>
        internal bool xFlag { get {
                return _xFlag;
            }
            set {
                bool changed = value != _xFlag;
                _xFlag = value;
                if (changed && flagsChanged != null)
                    flagsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same rule as xFlag for the z axis; y has no flag.
        /// </summary>
        internal bool zFlag
        {
            get
            {
                return _zFlag;
            }
            set
            {
                bool changed = value != _zFlag;
                _zFlag = value;
                if (changed && flagsChanged != null)
                    flagsChanged(this, EventArgs.Empty);
            }
        }

        private bool _zFlag = true;

        internal bool isManipulating;

        /// <summary>
        /// Stays false until SetFenvotecObject has fitted the box, so Update cannot destroy the box
        /// before mObject is set.
        /// </summary>
        private bool Initialized { get; set; }

        public GameObject getContainer()
        {
            return IExhibitableContainer;
        }

        // Start is called before the first frame update
        void Start()
        {
            // Colours are applied only here, so later edits to these fields are not picked up.
            SetColorsInChildGroup(frameGroup, frameColor);
            SetColorsInChildGroup(cornerGroup, cornerColor);
            SetColorsInChildGroup(rotateHandleGroup, rotateHandleColor);
        }

        public void SetFenvotecObject(FenvotecObject obj)
        {
            this.mObject = obj;
            UpdateBoxToFit();
            Initialized = true;
        }

        public void UpdateBoxToFit()
        {
            // Set position to center of the object's combined renderer bounds
            transform.position = GameObjectUtility.GetCombinedRendererBounds(mObject.gameObject).center;
            // Clamping keeps every scale axis at 0.0001 or more, so the 1/scale values below stay
            // finite; it also updates xFlag and zFlag.
            Vector3 nonTrivial = nonTrivialize(mObject.size);
            this.gameObject.transform.localScale = nonTrivial;
            // Reparenting after scaling keeps the object's world pose, because SetParent keeps
            // world space by default.
            mObject.transform.SetParent(IExhibitableContainer.transform);


            // Counter-scales the face menu parents so their contents are not stretched, e.g. box z
            // scale 4 gives a local z of 0.25, and a clamped 0.0001 gives 10000. Each child must
            // exist under that exact name.
            editMenuParents.transform.Find("+z").localScale = new Vector3(1f, 1f, 1f / transform.localScale.z);
            editMenuParents.transform.Find("-z").localScale = new Vector3(1f, 1f, 1f / transform.localScale.z);
            editMenuParents.transform.Find("+x").localScale = new Vector3(1f / transform.localScale.x, 1f, 1f);
            editMenuParents.transform.Find("-x").localScale = new Vector3(1f / transform.localScale.x, 1f, 1f);
        }

        /// <summary>
        /// Raises any component below 0.0001, negatives included, to 0.0001. E.g. (2, 0, 0.00001)
        /// gives (2, 0.0001, 0.0001) with xFlag true and zFlag false.
        /// </summary>
        private Vector3 nonTrivialize(Vector3 vec)
        {
            float smallestValue = 0.0001f;
            float newX, newY, newZ;
            if (vec.x < smallestValue) {
                newX = smallestValue;
                xFlag = false;
            } else {
                newX = vec.x;
                xFlag = true;
            }
            newY = vec.y < smallestValue ? smallestValue : vec.y;
            if (vec.z < smallestValue) {
                newZ = smallestValue;
                zFlag = false;
            } else {
                newZ = vec.z;
                zFlag = true;
            }
            return new Vector3(newX, newY, newZ);
        }

        /// <summary>
        /// Before SetFenvotecObject, mObject may be null. Once initialized, the box destroys itself
        /// when its object is destroyed.
        /// </summary>
        private void Update()
        {
            if (Initialized)
            {
                // Unity's overloaded null check treats a destroyed object as null, so the box
                // removes itself the frame after its object is destroyed.
                if (mObject == null || mObject.transform == null)
                {
                    Destroy(gameObject);
                }
            }
        }

        public void SetEditable(bool editable)
        {
            // Editable shows the handles and hides the glass box; not editable hides the handles
            // and leaves the glass box as it was.
            if (editable)
            {
                EnableChidren(true);
                EnableGlassBox(false);
            }
            else
            {
                EnableChidren(false);
            }
        }

        public void EnableGlassBox(bool enabled)
        {
            glassBox.gameObject.SetActive(enabled);
        }

        private void EnableChidren(bool enabled)
        {
            frameGroup.SetActive(enabled);
            rotateHandleGroup.SetActive(enabled);
            faceGroup.SetActive(enabled);
            cornerGroup.SetActive(enabled);
            // This minimizes the menu and needs a TransformBoxMenu on an active child or on this
            // object.
            if (enabled) GetComponentInChildren<TransformBoxMenu>().ShowMenu();
        }

        private void SetColorsInChildGroup(GameObject child, Color color)
        {
            foreach (Renderer renderer in child.GetComponentsInChildren<Renderer>())
            {
                // Reading material gives each renderer its own instance; writing three common
                // property names reaches whichever one the shader uses.
                renderer.material.SetColor("_EmissionColor", color);
                renderer.material.SetColor("_Color", color);
                renderer.material.SetColor("_TintColor", color);
            }
        }

        internal void DoOnClose(FenvotecObject fenvotecObject)
        {
            if(configuredOnClose == null)
            {
                fenvotecObject.disableTransformBox();
            } else
            {
                // The callback gets an undefined this and the object, wrapped for the
                // ScriptManager engine, as its only argument.
                this.configuredOnClose(Jint.Native.JsValue.Undefined, new[] {Jint.Native.JsValue.FromObject(ZALVETIX.Common.Scripting.ScriptManager.Instance.Engine, fenvotecObject)});
            }
        }

        /// <summary>
        /// Each call replaces the callback, so options that are not an ExpandoObject, lack onClose,
        /// or hold another type set it back to null.
        /// </summary>
        internal void config(dynamic options)
        {
            Func<Jint.Native.JsValue, Jint.Native.JsValue[], Jint.Native.JsValue> tempOnClose = null;
            if (options is ExpandoObject)
            {
                IDictionary<string, dynamic> dict = options;
                if (dict.ContainsKey("onClose"))
                    tempOnClose = dict["onClose"] as Func<Jint.Native.JsValue, Jint.Native.JsValue[], Jint.Native.JsValue>;
            }

            this.configuredOnClose = tempOnClose;
        }
    }
}
