namespace ZALVETIX.Common.Scripting.API.Utility
{
    /// <summary>
    /// The script global Effect; no members of its own.
    /// </summary>
    public static class Effect
    {
    }
}
