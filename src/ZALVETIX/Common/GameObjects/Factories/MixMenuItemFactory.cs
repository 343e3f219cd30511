/*
 * Factory that hands out base-created objects already attached under the injected root Anchor's
 * transform.
 */
using ZALVETIX.Common.Persistence;
using Zenject;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects.Factories
{
  public class MixMenuItemFactory : GameObjectFactory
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
      // Setting parent this way keeps the object where it is in world space.
      canvas.transform.parent = RootAnchor.transform;

      return canvas;
    }
  }
}
