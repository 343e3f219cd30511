using Assets._Project.Scripts.Common.Scripting.Loader;
using ZALVETIX.Common.Scripting;

namespace Assets._Project.Scripts.Common.SceneControllers
{
    // A mix as the menus and the game scene pass it around: its id, the URL it was loaded from,
    // the loaded script and the parameters of that URL.
    public class Mix
    {
        public string mixId;

        public string ScriptUrl { get; set; }

        public Script Script { get; set; }

        public LaunchParameters LaunchParameters { get; set; }
    }
}
