using System;
using System.Collections;
using System.IO;
using ZALVETIX.Common.Input.Utility;
using ZALVETIX.Common.Persistence;
using ZALVETIX.GameObjects.Utility;
using UnityEngine;

namespace ZALVETIX.Common.AssetLoading
{
    // A PNG or JPG image, decoded into a texture.
    public class ImageAsset : IAsset
    {
        public string Name { get; set; }

        public Texture2D Image { get; private set; }

        public void Dispose()
        {
            if (Image != null)
            {
                UnityEngine.Object.Destroy(Image);
            }

            Image = null;
        }

        // Delivers this asset; bytes that are not an image are only logged.
        public IEnumerator Load(byte[] bytes, Action<IAsset> callback)
        {
            var texture = new Texture2D(2, 2);
            if (bytes != null && texture.LoadImage(bytes))
            {
                Image = texture;
                callback(this);
            }
            else
            {
                Debug.LogWarning("ImageAsset: could not decode image " + Name);
            }

            yield break;
        }

        public IEnumerator Load(string path, CacheManager manager, Action<IAsset> callback, string originalUrl = null)
        {
            byte[] bytes = null;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                Debug.LogWarning("ImageAsset: could not read " + path + ": " + e.Message);
            }

            return Load(bytes, callback);
        }

        public IEnumerator Load(string[] paths, CacheManager manager, Action<IAsset> callback)
        {
            yield break;
        }

        // An upright thin box showing the image, its longer side DefaultObjectSize long.
        public GameObject Instantiate(string name)
        {
            var obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
            obj.name = name;

            var material = MaterialUtility.GetNewColorMaterial();
            material.mainTexture = Image;
            obj.GetComponent<Renderer>().material = material;

            var size = ScaleConstants.DefaultObjectSize;
            var aspect = Image != null && Image.height > 0 ? (float)Image.width / Image.height : 1f;
            obj.transform.localScale = aspect >= 1
                ? new Vector3(size, size / aspect, 0.01f)
                : new Vector3(size * aspect, size, 0.01f);

            return obj;
        }
    }
}
