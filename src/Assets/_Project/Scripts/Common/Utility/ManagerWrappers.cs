/*
 * Declares two empty internal classes with no members or behaviour.
 */
namespace Assets._Project.Scripts.Common.Utility
{
    class FocusManagerWrapper
    {

    }

    class GazeManagerWrapper
    {

    }
}
