/*
 * A MonoBehaviour that holds a feature object for each platform and returns the standalone one
 * from GetFeaturesObject.
 */
using UnityEngine;

namespace Assets._Project.Scripts.Common.Scripting.PlatformFeatures
{
    public class Features : MonoBehaviour
    {
        public object GetFeaturesObject()
        {
            return standaloneFeatures;
        }

        /// <summary>
        /// The Android and iOS objects wrap a BaseFeatures in MobileFeatures&lt;BaseFeatures&gt;;
        /// the remaining platforms use BaseFeatures directly.
        /// </summary>
        readonly object androidFeatures = new MobileFeatures<BaseFeatures>(new BaseFeatures());

        readonly object iOSFeatures = new MobileFeatures<BaseFeatures>(new BaseFeatures());

        readonly object holoLensFeatures = new BaseFeatures();

        readonly object mixedRealityFeatures = new BaseFeatures();

        readonly object standaloneFeatures = new BaseFeatures();

        readonly object defaultFeatures = new BaseFeatures();
    }
}
