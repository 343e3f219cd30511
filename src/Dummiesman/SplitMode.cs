/*
 * Lists three split modes, None, Object and Material, valued 0 to 2.
 */
namespace Dummiesman
{
    public enum SplitMode
    {
        None,
        Object,
        Material
    }
}
