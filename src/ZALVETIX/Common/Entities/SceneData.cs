using System;


namespace ZALVETIX.Common.Entities
{
    /// <summary>
    /// A saved scene. Only the public fields are serialized.
    /// </summary>
    [Serializable]
    public class SceneData
    {
        public string centerWorldAnchorName; // Anchor to use as Root Anchor
        public HologramData[] holograms;
    };
}
