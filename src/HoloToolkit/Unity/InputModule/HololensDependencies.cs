/*
 * Declares an empty class with no members in the input module namespace.
 */
namespace HoloToolkit.Unity.InputModule
{
    public class HololensDependencies
    {
    }
}
