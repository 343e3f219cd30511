/*
 * Singleton holding prefab references for projectile, explosion, flare, smoke and laser effects,
 * with no behaviour of its own.
 */
using ZALVETIX.Common.GameObjects;
using UnityEngine;

namespace Assets
{
    public class EffectPrefabs : Singleton<EffectPrefabs>
    {
        public GameObject ProjectileFireball;
        public GameObject ProjectileLightningBolt;
        public GameObject EffectExplosion;
        public GameObject EffectFlare;
        public GameObject EffectSmoke;
        public GameObject LaserBeam;
        public GameObject LaserImpact;
    }
}
