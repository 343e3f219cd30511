/*
 * Factory that creates objects through the base and parents them under the injected root Anchor.
 */
using ZALVETIX.Common.Persistence;
using Zenject;
using UnityEngine;

namespace ZALVETIX.Common.GameObjects.Factories
{
  public class VideoControlsFactory : GameObjectFactory
  {
    private Anchor RootAnchor { get; set; }

    [Inject]
    public void InstallDependencies(Anchor rootAnchor)
    {
      RootAnchor = rootAnchor;
    }

    /// <summary>
    /// Hides the base Create; calls through this type keep the result's world pose when reparenting
    /// it.
    /// </summary>
    public new GameObject Create()
    {
      var video = base.Create();
      video.transform.parent = RootAnchor.transform;

      return video;
    }
  }
}
