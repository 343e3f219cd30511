/*
 * Factory that receives the root Anchor but whose Create returns the base factory's object
 * unchanged, without reparenting it.
 */
using ZALVETIX.Common.Persistence;
using UnityEngine;
using Zenject;

namespace ZALVETIX.Common.GameObjects.Factories
{
    public class TransformBoxFactory : GameObjectFactory
    {
        private Anchor RootAnchor { get; set; }

        [Inject]
        public void InstallDependencies(Anchor rootAnchor)
        {
            RootAnchor = rootAnchor;
        }

        public new GameObject Create()
        {
            return base.Create();
        }
    }
}
