// Stand-in for the Unity engine: the UnityEngine.Assertions namespace (imported by src/, no member used).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
