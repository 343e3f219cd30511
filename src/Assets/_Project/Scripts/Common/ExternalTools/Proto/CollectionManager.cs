/*
 * Declares a MonoBehaviour with no fields or methods of its own.
 */
using ZALVETIX.Common.Collections;
using UnityEngine;
using Zenject;

namespace Assets._Project.Scripts.Common.ExternalTools.Proto
{
    public class CollectionManager : MonoBehaviour
    {
    }
}
