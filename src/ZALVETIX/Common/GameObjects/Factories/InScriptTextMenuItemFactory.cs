/*
 * Factory whose Create reparents the base factory's object under the root Anchor injected through
 * InstallDependencies.
 */
using ZALVETIX.Common.Persistence;
using Zenject;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects.Factories
{
  public class InScriptTextMenuItemFactory : GameObjectFactory
  {
    private Anchor RootAnchor { get; set; }

    [Inject]
    public void InstallDependencies(Anchor rootAnchor)
    {
      RootAnchor = rootAnchor;
    }

    /// <summary>
    /// Declared with new, so a call through a GameObjectFactory reference skips the reparenting.
    /// </summary>
    public new GameObject Create()
    {
      var canvas = base.Create();
      canvas.transform.parent = RootAnchor.transform;

      return canvas;
    }
  }
}
