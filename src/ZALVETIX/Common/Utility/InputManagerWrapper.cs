/*
 * An empty class with only an empty, parameterless constructor.
 */
namespace ZALVETIX.Common.Utility
{
    public class InputManagerWrapper
    {
        public InputManagerWrapper()
        {
        }
    }
}
