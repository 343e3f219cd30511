/*
 * Builds the floating menu for a TransformBox and keeps it on one of the box's sides. Awake
 * creates it through the injected PortableMenuFactory and adds a close button that calls
 * DoOnClose. On the first Update it subscribes to flagsChanged, so the usable positions leave out
 * the x or z sides when the object is flat on that axis. After that, each Update reparents the
 * menu to the transform that CheckClosestTransform picks.
 */
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.UI.PortableMenu;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System.Linq;
using ZALVETIX.Common.UI;

namespace ZALVETIX.Common.GameObjects
{
    public class TransformBoxMenu : MonoBehaviour
    {

        public Texture2D closeIcon;
        PortableMenuItem closeButton;
        PortableMenu menu;
        public PortableMenu menuPrefab;
        public TransformBox mainBox;
        /// <summary>
        /// Needs at least four entries: 0 and 1 are used when the box has x extent, 2 and 3 when it
        /// has z extent.
        /// </summary>
        public Transform[] potentialMenuPositions;
        /// <summary>
        /// Stays null until the first Update calls initialize, and that Update returns right away.
        /// </summary>
        private Transform[] actualMenuPositions;
        private Vector3 moveVelocity = Vector3.zero;
        private bool initialized = false;
        private Transform previousClosest;
        private Transform currentClosest;

        [Inject]
        PortableMenuFactory MenuFactory { get; set; }

        void Awake()
        {
            // MenuFactory must already be injected when Awake runs.
            menu = MenuFactory.Create().GetComponent<PortableMenu>();

            menu.transform.SetParent(potentialMenuPositions[0]);
            menu.transform.localPosition = Vector3.zero;
            menu.transform.localScale = Vector3.one;

            closeButton = menu.InstantiateMenuItem(closeIcon, "");

            closeButton.ActionPerformed += (object sender, EventActionArgs eventArgs) =>
            {
                mainBox.DoOnClose(mainBox.mObject);
            };

            menu.AddMenuItem(closeButton);
            menu.AddToMinimizedMenu(closeButton);
            menu.MaximizeMenu();

            //Rotate items to face forward 
            foreach (Transform tr in menu.transform.GetComponentsInChildren<Transform>(true).Where((tr) => tr.parent == menu.transform))
            {
                tr.localRotation = Quaternion.Euler(0, 0, 0);
            }

            // This also calls ShowMenu through EnableChidren, so Awake ends with the menu
            // minimized.
            mainBox.SetEditable(true);
        }

        public void Hide()
        {
            menu.Hide();
            mainBox.SetEditable(false);
            mainBox.EnableGlassBox(false);
        }

        internal void ShowMenu()
        {
            menu.MinimizeMenu();
        }

        void initialize()
        {
            ShowMenu();
            mainBox.flagsChanged += new System.EventHandler(onFlagsChanged);
            onFlagsChanged(this, System.EventArgs.Empty);
            initialized = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (!initialized)
            {
                initialize();
                return;
            }
            currentClosest = GameObjectUtility.CheckClosestTransform(menu.transform, actualMenuPositions);
            // Check whether the best transform for the menu has changed
            if (currentClosest != previousClosest)
            {
                Vector3 tempScale = menu.transform.localScale;    // Reassigning parent modifies scale of menu
                menu.transform.SetParent(currentClosest);
                menu.transform.localScale = tempScale;
                menu.transform.localRotation = Quaternion.identity;
                menu.transform.localPosition = Vector3.zero;
            }
        }

        void onFlagsChanged(object sender, System.EventArgs e)
        {
            List<Transform> newArray = new List<Transform>();
            if(mainBox.xFlag)
            {
                // E.g. xFlag false and zFlag true leaves only positions 2 and 3; both false leaves
                // the array empty.
                newArray.Add(potentialMenuPositions[0]);
                newArray.Add(potentialMenuPositions[1]);
            }
            if(mainBox.zFlag)
            {
                newArray.Add(potentialMenuPositions[2]);
                newArray.Add(potentialMenuPositions[3]);
            }
            actualMenuPositions = newArray.ToArray();
        }
    }
}
