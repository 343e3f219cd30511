namespace ZALVETIX.Common.Scripting.API.Utility.Debug
{
    /// <summary>
    /// The script global Debug; no members of its own (its namespace keeps it apart from UnityEngine.Debug).
    /// </summary>
    public static class Debug
    {
    }
}
