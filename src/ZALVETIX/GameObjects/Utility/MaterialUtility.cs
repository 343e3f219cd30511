using UnityEngine;

namespace ZALVETIX.GameObjects.Utility
{
    public static class MaterialUtility
    {
        // A new white material of the standard shader, so each object can be coloured on its own.
        public static Material GetNewColorMaterial()
        {
            return new Material(Shader.Find("Standard"))
            {
                color = UnityEngine.Color.white
            };
        }

        // Called after a script wrote to a material. With updateKeywords the shader keywords follow the
        // values written: the standard shader draws _EmissionColor only with _EMISSION on.
        public static void MaterialChanged(Material material, bool updateKeywords)
        {
            if (material != null && updateKeywords)
            {
                material.EnableKeyword("_EMISSION");
            }
        }

        // The same for the material of the object's own renderer.
        public static void MaterialChanged(GameObject gameObject)
        {
            var renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null)
            {
                MaterialChanged(renderer.material, true);
            }
        }
    }
}
