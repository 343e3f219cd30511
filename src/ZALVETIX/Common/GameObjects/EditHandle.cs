/*
 * Base behaviour for drag handles that change a shared target transform, mainBox. Injection
 * subscribes each handle to the gesture manager's drag events. A drag starts manipulating only
 * when the input's current hit object is this handle or one of its child colliders. While
 * manipulating, each drag update passes mainBox and the latest delta to the subclass's
 * PerformManipulation, and a handle that is not manipulating hides its renderer and collider until
 * the drag stops. Update separately tints the handle's material while it is hovered or being
 * dragged.
 */
using UnityEngine;
using System.Linq;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Input.Utility;
using Zenject;

namespace ZALVETIX.Common.GameObjects
{
    public abstract class EditHandle : MonoBehaviour
    {
        /// <summary>
        /// The transform that every manipulation acts on; subclasses receive it in
        /// PerformManipulation.
        /// </summary>
        public Transform mainBox;
        public Color highlightColor;
        public Color originalColor;
        /// <summary>
        /// Tracks whether highlightColor is currently applied, so SetColor runs once per change
        /// instead of every frame.
        /// </summary>
        private bool highlighted;
        /// <summary>
        /// Set only when a drag starts on this handle and cleared on every drag stop, so at most
        /// the handles hit at drag start manipulate.
        /// </summary>
        protected bool isManipulating;

        public AudioSource audioSource;

        protected abstract void PerformManipulation(Transform mainBox, Vector3 handDelta);

        protected IPlatformDependentInput Input { get; set; }
        protected GestureManager GestureManager { get; set; }
        /// <summary>
        /// Overwritten by every drag event, including start and stop, so it always holds the
        /// gesture manager's most recent delta.
        /// </summary>
        protected Vector3 ManipulationDelta { get; set; }
        Material material;

        Collider ourCollider;
        Renderer ourRenderer;

        [Inject]
        public void InstallDependencies(IPlatformDependentInput input, GestureManager gestureManager)
        {
            Input = input;
            GestureManager = gestureManager;
            GestureManager.DragStartedEvent += OnDragStart;
            GestureManager.DragUpdatedEvent += OnDragUpdate;
            GestureManager.DragStoppedEvent += OnDragStop;

        }

        // The gesture manager outlives the handles, so a destroyed handle stops listening.
        private void OnDestroy()
        {
            GestureManager.DragStartedEvent -= OnDragStart;
            GestureManager.DragUpdatedEvent -= OnDragUpdate;
            GestureManager.DragStoppedEvent -= OnDragStop;
        }

        protected virtual void OnDragStart(object sender, ManipulationDeltaEventArgs args)
        {
            ManipulationDelta = args.ManipulationDelta;
            var hitObject = Input.GetCurrentHitObject();
            if (hitObject == null) return;

            // GetComponentsInChildren also returns this object's own colliders, so a hit on any
            // collider in the handle's hierarchy counts as grabbing it.
            var hasAnyMatches = transform.GetComponentsInChildren<Collider>().Select(coll => coll.gameObject).Any(ob => ob == hitObject);
            if (hitObject == this.gameObject || hasAnyMatches)
            {
                isManipulating = true;
            }
        }

        protected virtual void OnDragUpdate(object sender, ManipulationDeltaEventArgs args)
        {
            ManipulationDelta = args.ManipulationDelta;
            if (isManipulating)
            {
                // The manipulation runs with mainBox unparented; SetParent keeps world pose by
                // default, so reattaching keeps the new pose and only recomputes local values
                // against the old parent.
                var parent = mainBox.transform.parent;
                mainBox.transform.SetParent(null);
                PerformManipulation(mainBox, ManipulationDelta);
                mainBox.transform.SetParent(parent);


            }
            else
            {
                // Any drag that did not start on this handle hides it, including a drag that
                // started on nothing.
                EnableRendererAndCollider(false);
            }
        }

        protected virtual void OnDragStop(object sender, ManipulationDeltaEventArgs args)
        {
            ManipulationDelta = args.ManipulationDelta;

            // Every handle is shown again on stop, whether or not it was manipulating.
            EnableRendererAndCollider(true);

            isManipulating = false;
        }

        // Use this for initialization
        protected virtual void Start()
        {
            // Renderer.material gives this renderer its own material instance, so the highlight
            // tint does not spread to other objects sharing the asset.
            material = transform.GetComponent<MeshRenderer>() != null ? transform.GetComponent<MeshRenderer>().material : null;
            // Assigning collider and renderer to variables for simple enabling and disabling
            ourCollider = this.GetComponent<Collider>();
            ourRenderer = this.GetComponent<Renderer>();
        }

        public bool IsManipulating()
        {
            return isManipulating;
        }

        public void Update()
        {
            GameObject currHit = Input.GetCurrentHitObject();

            // Tint when dragged or hovered; the else branch restores originalColor only once both
            // have ended. Without a MeshRenderer, neither branch changes anything.
            if ((isManipulating || currHit == this.gameObject) && !highlighted)
            {
                if (material != null)
                {
                    material.SetColor("_Color", highlightColor);
                    highlighted = true;
                }
            }
            else if ((!isManipulating && currHit != this.gameObject) && highlighted)
            {
                if (material != null)
                {
                    material.SetColor("_Color", originalColor);
                    highlighted = false;
                }
            }
        }
        // Used for Force Activating handles
        public virtual void EnableRendererAndCollider(bool enable)
        {
            // Depends on Start having cached both components.
            ourCollider.enabled = enable;
            ourRenderer.enabled = enable;
        }
    }
}
