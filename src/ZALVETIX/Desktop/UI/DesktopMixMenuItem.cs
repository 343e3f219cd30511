using Assets._Project.Scripts.Common.SceneControllers;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZALVETIX.Desktop.UI
{
    /// <summary>
    /// Menu card for one mix; fields are wired in the inspector and filled by SetMix, and Minimize
    /// collapses the card when it is deselected.
    /// </summary>
    public class DesktopMixMenuItem : MonoBehaviour, IMixMenuItem
    {
        ////////////////////////////////////////////////////////////
        // Inspector Fields
        ////////////////////////////////////////////////////////////
        /// <summary>
        /// Thumbnail object
        /// </summary>
        public GameObject ThumbnailObject;
        /// <summary>
        /// Top panel of the mix menu item
        /// </summary>
        public GameObject TopPanel;
        /// <summary>
        /// Bottom panel of the mix menu item
        /// </summary>
        public GameObject BottomPanel;
        /// <summary>
        /// Root display object
        /// </summary>
        public GameObject Display;
        /// <summary>
        /// Info panel display object
        /// </summary>
        public GameObject DisplayObjects;
        /// <summary>
        /// Run the mix button
        /// </summary>
        public GameObject RunButton;
        /// <summary>
        /// Overlay indicating that the mix is blocked
        /// </summary>
        public GameObject BlockedOverlay;

        ////////////////////////////////////////////////////////////
        // Private fields
        ////////////////////////////////////////////////////////////
        bool IsSelected { get; set; }

        ////////////////////////////////////////////////////////////
        // Public properties
        ////////////////////////////////////////////////////////////
        /// <summary>
        /// Current mix being displayed
        /// </summary>
        public Mix mix { get; private set; }

        ////////////////////////////////////////////////////////////
        // Public methods
        ////////////////////////////////////////////////////////////
        /// <summary>
        /// Set the mix that this menu item is representing.
        /// </summary>
        public void SetMix(Mix mix)
        {
            // Set the member variable for the mix
            this.mix = mix;
            // Set texture for thumbnail
            ThumbnailObject.GetComponent<MeshRenderer>().material.mainTexture = mix.Script.Thumbnail;
            // get the ratio
            var ratio = (mix.Script.Thumbnail.width * 1.0f) / (mix.Script.Thumbnail.height);
            // center the thumbnail with the size given
            var thumbScale = ThumbnailObject.transform.localScale;
            // Scaling keeps the larger side at the current scale and shrinks the other by the
            // aspect ratio, e.g. a 200x100 thumbnail gives ratio 2, so y becomes x / 2; z is
            // flattened to 0.0001.
            if (ratio > 1)
            {
                ThumbnailObject.transform.localScale = new Vector3(thumbScale.x, thumbScale.x / ratio, 0.0001f);
            } else
            {
                // Portrait or square thumbnails keep height and narrow the width, e.g. 100x200
                // gives ratio 0.5, so x becomes y * 0.5.
                ThumbnailObject.transform.localScale = new Vector3(thumbScale.y * ratio, thumbScale.y, 0.0001f);
            }

            // Get the structure
            Transform textFields = DisplayObjects.transform.Find("TextFields");
            // Get the texts
            TextMeshPro name = textFields.Find("Name")?.GetComponent<TextMeshPro>();
            // The children are looked up by name under "TextFields", so renaming them in the
            // prefab leaves these null and the text assignments below throw.
            TextMeshPro author = textFields.Find("Author")?.GetComponent<TextMeshPro>();
            TextMeshPro version = textFields.Find("Version")?.GetComponent<TextMeshPro>();
            TextMeshPro desc = textFields.Find("Description")?.GetComponent<TextMeshPro>();

            // Assign the target text
            name.text = mix.Script.Name;
            author.text = mix.Script.Author;
            version.text = $"{mix.Script.Version}";
            // The leading spaces indent the first line of the description inside the text box.
            desc.text = "              " + mix.Script.Description;

            // If blocked, set the the blocked overlay
            if (mix.Script.Blocked)
            {
                BlockedOverlay.SetActive(true);
                DisplayObjects.SetActive(false);
            }
            else
            {
                // A card reused for an unblocked mix drops the overlay it showed before.
                BlockedOverlay.SetActive(false);
                DisplayObjects.SetActive(true);
            }
        }

        public Mix GetMix()
        {
            return mix;
        }

        public Transform GetTransform()
        {
            return this.transform;
        }

        /// <summary>
        /// Called when this mix menu item is deselected
        /// </summary>
        public IEnumerator Minimize(System.Action callback)
        {
            // The content is hidden before the panels move so the text is not shown while the card
            // collapses.
            DisplayObjects.SetActive(false);
            Display.SetActive(false);
            var doneTop = false;
            var doneBot = false;
            // Both panels slide toward fixed local positions at the same time, and each completion
            // callback sets its own flag.
            var topCoroutine = GameObjectUtility.MoveFromTo(TopPanel.transform, TopPanel.transform.localPosition, new Vector3(0, -0.7f, 0), 4, () => doneTop = true, false);
            var botCoroutine = GameObjectUtility.MoveFromTo(BottomPanel.transform, BottomPanel.transform.localPosition, new Vector3(0, 0.675f, 0), 4, () => doneBot = true, false);
            StartCoroutine(topCoroutine);
            StartCoroutine(botCoroutine);
            // The loop polls once per physics step until both slides have finished, so the
            // callback runs only after both panels have arrived.
            while (!(doneTop && doneBot))
            {
                yield return new WaitForFixedUpdate();
            }
            callback();
        }

        public GameObject GetRunButton()
        {
            return RunButton;
        }

    }
}
