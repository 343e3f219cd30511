/*
 * Serializable record of one hologram: an id plus position, rotation and scale, each split into
 * three per-axis floats.
 */
using System;

namespace ZALVETIX.Common.Entities
{
    [Serializable]
    public class HologramData
    {
        public string id;

        public float xPosition;
        public float yPosition;
        public float zPosition;
        public float xRotation;
        public float yRotation;
        public float zRotation;
        public float xScale;
        public float yScale;
        public float zScale;
    }
}
