using ZALVETIX.Common.Logging;
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.Utilities;
using Dummiesman;
using GLTF;
using GLTF.Extensions;
using GLTF.Schema;
using ZALVETIX.Common.Networking;
using ZALVETIX.Common.Scripting.Messages;
using ZALVETIX.Common.Shaders;
using ZALVETIX.Common.Unity;
using ZALVETIX.Common.AssetLoader;
using Siccity.GLTFUtility;

namespace ZALVETIX.Desktop.AssetLoader
{
    /// <summary>
    /// Desktop counterpart of the asset loader, with no members.
    /// </summary>
    public class DesktopAssetLoader
    {

    }
}
