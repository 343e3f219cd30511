using System;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Common.Persistence
{
    public class Anchor : MonoBehaviour
    {
        private IPlatformDependentAnchorManager AnchorManager { get; set; }

        public string AnchorName { get; set; }

        [Inject]
        public void InstallBindings(IPlatformDependentAnchorManager anchorManager)
        {
            AnchorManager = anchorManager;
        }

        public void SetWorldAnchor(string anchorName)
        {
            AnchorName = anchorName;
            // The name is stored before attaching, so AnchorName is set even if attaching throws.
            AnchorManager.AttachWorldAnchor(gameObject, anchorName);
        }

        internal void CreateNewAnchor()
        {
            // A new GUID as the suffix, so objects that share a name still get distinct anchor names.
            SetWorldAnchor(gameObject.name + ": " + Guid.NewGuid().ToString());
        }

        // Start is called before the first frame update
        private void Start()
        {
            // Every Anchor attaches itself at Start, so injection must run before then or
            // AnchorManager is null.
            CreateNewAnchor();
        }
    }
}
