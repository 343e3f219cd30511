using System;
using System.Collections;
using System.IO;
using ZALVETIX.Common.GameObjects;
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
            if (texture.LoadImage(bytes))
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

        // AssetLoader checks that the file exists before it calls this.
        public IEnumerator Load(string path, CacheManager manager, Action<IAsset> callback, string originalUrl = null)
        {
            return Load(File.ReadAllBytes(path), callback);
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

            obj.transform.localScale = new Vector3((float)Image.width / Image.height, 1, 0.01f);
            GameObjectUtility.ScaleToFill(obj, ScaleConstants.DefaultObjectSize);

            return obj;
        }
    }
}
