namespace ZALVETIX.Common.Scripting.API.Assets
{
    /// <summary>
    /// The script global Video (videos themselves are loaded with Asset); no members of its own.
    /// </summary>
    public static class Video
    {
    }
}
