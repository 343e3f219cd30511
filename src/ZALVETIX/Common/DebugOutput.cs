using UnityEngine;

namespace ZALVETIX.Common
{
    public static class DebugOutput
    {
        // Writes the text to the log.
        public static void PutDebugText(string text)
        {
            Debug.Log(text);
        }
    }
}
