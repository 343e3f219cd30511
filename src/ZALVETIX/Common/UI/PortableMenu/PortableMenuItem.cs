/*
 * Represents one clickable menu entry with an icon, a text label and a background taken from child
 * objects. Injection gives it the input and gesture manager and registers it as a click listener,
 * which OnDestroy undoes. Start loads the background texture and creates the action; if the BG
 * child is not there yet, Update keeps looking each frame until it can set the texture. A click
 * that hits this item's own object raises ActionPerformed, as does invoking action.
 */
using System;
using Assets._Project.Scripts.Common.Scripting.API.Physics;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Input.Utility;
using TMPro;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Common.UI.PortableMenu
{
    public class PortableMenuItem : MonoBehaviour, IGameObjectClickListener
    {
        Color emissionHighlighted = new Color (1, 1, 1, 0.5f);
        Color emissionNormal = new Color (1, 1, 1, 0);
        public Texture2D bgTexture;
        public Texture2D bgTextureHighlighted;
        private Material bgMaterial;
        private string text;
        private Color textColor;

        private IPlatformDependentInput Input { set; get; }

        private GestureManager Gestures { set; get; }

        public Texture2D icon { get; private set; }

        public Action action { get; private set; }

        public event EventHandler<EventActionArgs> ActionPerformed;

        /// <summary>
        ///  Zenject
        /// </summary>
        [Inject]
        public void InstallDependencies(IPlatformDependentInput input, GestureManager gestures)
        {
            Input = input;
            Gestures = gestures;
            // Registration happens on injection, so an item made outside Zenject never receives
            // clicks.
            Gestures.AddGameObjectClickListener(this);
        }

        private void OnDestroy()
        {
            // An item made without Zenject was never given the gesture manager.
            Gestures?.RemoveGameObjectClickListener(this);
        }

        // Start is called before the first frame update
        private void Start()
        {
            // BG may be missing or created later; the null-conditional leaves bgMaterial null
            // instead of throwing.
            bgMaterial = transform.Find("BG")?.GetComponent<MeshRenderer>().material;

            if (bgMaterial == null)
            {
                DebugOutput.PutDebugText("Missing BG");
            }
            else
            {
                DebugOutput.PutDebugText("BG loaded");
                bgMaterial?.SetTexture("_MainTex", bgTexture);
            }
            // action is null until Start has run, so GetAction called earlier returns null.
            action = () => { ActionPerformed?.Invoke(this, new EventActionArgs()); };           
        }

        // Update is called once per frame
        private void Update()
        {
            if (bgMaterial == null)
            {
                var t = transform.Find("BG");
                // Waits for BG to exist and be active before loading its material, so a hidden
                // item does not set up early.
                if (t == null || !t.gameObject.activeSelf)
                    return;
                bgMaterial = transform.Find("BG").GetComponent<MeshRenderer>().material;
                bgMaterial.SetTexture("_MainTex", bgTexture);
                return;
            }
        }


        public void SetIcon(Texture2D icon)
        {
            this.icon = icon;
            // Expects the child path BG/Icon with a Renderer; the icon is written into that
            // renderer's main texture.
            var iconRenderer = transform.Find("BG").Find("Icon").GetComponent<Renderer>();
            iconRenderer.material.SetTexture("_MainTex", icon);
        }

        public void SetText(string text)
        {
            this.text = text;
            var tmpText = transform.Find("BG").Find("Text").GetComponent<TextMeshPro>();
            tmpText.text = text;
        }

        public void SetTextColor(Color textColor)
        {
            this.textColor = textColor;
            var tmpText = transform.Find("BG").Find("Text").GetComponent<TextMeshPro>();
            tmpText.color = textColor;
        }

        public Action GetAction()
        {
            return action;
        }

        public string GetCommand()
        {
            // The command is the label text last passed to SetText.
            return text;
        }

        public bool OnGameObjectClicked(HitInfo hit)
        {
            // The gesture manager sends clicks to every listener, so this checks that the hit
            // object is this item's own GameObject before it acts.
            if (hit.didHitObject && hit.hitObject.gameObject == gameObject)
            {
                ActionPerformed?.Invoke(this, new EventActionArgs());
                return true;
            }
            
            return false;

        }

        public bool OnGameObjectClickDown(HitInfo hit)
        {
            // Down, hold and up are not handled and return false.
            return false;
        }

        public bool OnGameObjectClickHold(HitInfo hit)
        {
            return false;
        }

        public bool OnGameObjectClickUp(HitInfo hit)
        {
            return false;
        }


        public void OnEmptyClick(HitInfo hit)
        {

        }
    }
}
