/*
 * Declares an empty internal class with no members or behaviour.
 */
namespace Assets._Project.Scripts.Common.Scripting.Templates
{
    class ScriptTemplate
    {
    }
}
