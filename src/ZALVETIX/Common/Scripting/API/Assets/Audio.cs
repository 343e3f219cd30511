namespace ZALVETIX.Common.Scripting.API.Assets
{
    /// <summary>
    /// The script global Audio (sounds themselves are loaded with Asset); no members of its own.
    /// </summary>
    public static class Audio
    {
    }
}
