/*
 * Factory that creates through the base GameObjectFactory, then parents the result under the
 * injected root Anchor.
 */
using ZALVETIX.Common.Persistence;
using Zenject;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects.Factories
{
  public class InScriptMenuFactory : GameObjectFactory
  {
    private Anchor RootAnchor { get; set; }

    [Inject]
    public void InstallDependencies(Anchor rootAnchor)
    {
      RootAnchor = rootAnchor;
    }

    public new GameObject Create()
    {
      var canvas = base.Create();
      // Assigning parent keeps the object's world position, rotation and scale.
      canvas.transform.parent = RootAnchor.transform;

      return canvas;
    }
  }
}
