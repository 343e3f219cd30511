/*
 * Declares an empty internal class with no members.
 */
using ZALVETIX.Common.Input;
using UnityEngine;

namespace ZALVETIX.Hololens.Input
{
    class ZALVETIXHololensInputNamespace
    {
    }
}
