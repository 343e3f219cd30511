namespace Assets._Project.Scripts.Common.Scripting.PlatformFeatures
{
    // The feature set every platform offers to scripts (handed to them as `features`).
    public class BaseFeatures
    {
    }
}
