using UnityEngine;
using UnityEngine.UI;

public class ImageSizeToParent : MonoBehaviour
{
	int screenWidth;
	int screenHeight;

	RawImage image;

	// Start is called before the first frame update
	void Start()
    {
		image = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
		// Resizes only when the screen size changes, not every frame.
		if (Screen.width != screenWidth || Screen.height != screenHeight)
		{
			SizeToParent(image, 0.4f);
			screenWidth = Screen.width;
			screenHeight = Screen.height;
		}
    }

	/// <summary>
	/// Fits the texture inside the parent while keeping its aspect ratio. Example: parent 800x600,
	/// texture 1920x1080, padding 0: height-first gives 1066.7x600, which is too wide, so the
	/// result is 800x450. Without a texture the size becomes 0x0.
	/// </summary>
	public static Vector2 SizeToParent(RawImage image, float padding = 0f)
	{
		var w = 0f;
		var h = 0f;
		var parent = image.transform.parent as RectTransform;
		var imageTransform = image.GetComponent<RectTransform>();

		// check if there is something to do
		if (image.texture != null)
		{
			if (!parent) { return imageTransform.sizeDelta; } //if we don't have a parent, just return our current width;
			padding = 1 - padding;
			float ratio = (float)image.texture.width / (float)image.texture.height;
			var bounds = new Rect(0, 0, parent.rect.width, parent.rect.height);
			// A rotation of 90 or 270 degrees swaps the bounds.
			if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90)
			{
				//Invert the bounding box if the image is rotated
				bounds.size = new Vector2(bounds.height, bounds.width);
			}
			//Size by height first
			h = bounds.height * padding;
			w = h * ratio;
			if (w > bounds.width * padding)
			{ //If it doesn't fit, fallback to width;
				w = bounds.width * padding;
				h = w / ratio;
			}
		}
		imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
		imageTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
		return imageTransform.sizeDelta;
	}
}
