/*
 * Shows an arrow in front of the main camera pointing at a menu item object until some menu item
 * comes into the camera's view, then hides it.
 */
using ZALVETIX.Common.Scripting;
using System.Linq;
using UnityEngine;

namespace Assets
{
    public class ShowDirectionToMenu : MonoBehaviour
    {
        public GameObject Arrow;


        public GameObject target;
        ScriptManager scriptManager;
        GameObject[] scriptMenuItems;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            // Until a menu item exists the arrow stays hidden, and the search repeats every frame.
            if (target == null)
            {
                target = FindObjectOfType<ZALVETIX.Desktop.UI.DesktopMixMenuItem>()?.gameObject;
                Arrow.SetActive(false);
                return;
            }
            this.scriptMenuItems = FindObjectsOfType< ZALVETIX.Desktop.UI.DesktopMixMenuItem > ()?.Select((item) => item.gameObject).ToArray();


            if (scriptMenuItems != null && IsMenuVisible())
            {
                Arrow.SetActive(false);
                return;
            }
            Arrow.SetActive(true);

            // The arrow sits 1.5 units along the camera's forward direction and turns to face the
            // target.
            Arrow.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 1.5f;


            Vector3 v3Pos = target.transform.position - Arrow.transform.position;
            Arrow.transform.rotation = Quaternion.LookRotation(v3Pos);
        }

        /// <summary>
        /// True when the combined renderer bounds of any menu item touch the camera frustum; an
        /// empty array gives false.
        /// </summary>
        bool IsMenuVisible()
        {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
            return scriptMenuItems.Any((obj) => GeometryUtility.TestPlanesAABB(planes, ZALVETIX.Common.GameObjects.GameObjectUtility.GetCombinedRendererBounds(obj)));
        }
    }
}
