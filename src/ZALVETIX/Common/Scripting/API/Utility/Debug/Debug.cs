namespace ZALVETIX.Common.Scripting.API.Utility.Debug
{
    /// <summary>
    /// The script global Debug (scripts log with the global debug function); no members of its own.
    /// In a namespace of its own so it never clashes with UnityEngine.Debug.
    /// </summary>
    public static class Debug
    {
    }
}
