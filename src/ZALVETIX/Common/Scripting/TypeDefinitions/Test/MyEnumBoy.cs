/*
 * Test enum with three values numbered explicitly from 1, so 0 has no name.
 */
namespace ZALVETIX.Common.Scripting.TypeDefinitions.Test
{
    public enum MyEnumBoy
    {
        EnumValue1 = 1,
        EnumValue2 = 2,
        EnumValue3 = 3,  
    }
}
