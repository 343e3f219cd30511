/*
 * Declares an empty desktop asset loader class with no members or behaviour.
 */
using ZALVETIX.Common.Persistence;
using ZALVETIX.Common.Utilities;
using Dummiesman;

namespace ZALVETIX.Desktop.AssetLoader
{
    public class DesktopAssetLoader
    {

    }
}
