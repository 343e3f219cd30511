/*
 * Subclass of GameObjectFactory with no members of its own, so it behaves exactly like its base.
 */
using Zenject;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects.Factories
{
  public class CanvasFactory : GameObjectFactory
  {
  }
}
