/*
 * Factory whose Create takes the base factory's object and reparents it under the injected root
 * Anchor's transform.
 */
using ZALVETIX.Common.Persistence;
using Zenject;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects.Factories
{
  public class InScriptImageMenuItemFactory : GameObjectFactory
  {
    private Anchor RootAnchor { get; set; }

    [Inject]
    public void InstallDependencies(Anchor rootAnchor)
    {
      RootAnchor = rootAnchor;
    }

    /// <summary>
    /// Hides the base Create with new, so only calls made through this type do the reparenting.
    /// </summary>
    public new GameObject Create()
    {
      var canvas = base.Create();
      canvas.transform.parent = RootAnchor.transform;

      return canvas;
    }
  }
}
