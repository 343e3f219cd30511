/*
 * Shows a loading state by hiding the listed objects, enabling this object's blur overlay Image
 * and cycling the indicator sprites; Hide reverses all three. The material's "_Radius" is eased
 * toward maxBlurLevel over blurTransitionTime, and the showing flag lets a Hide cut that easing
 * short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingIndicator : MonoBehaviour
{
	public Image indicator;
	public Sprite[] indicatorTextures;
	float maxBlurLevel = 10f;
    float blurTransitionTime = 0.2f;

	float lastFrameChange;
	float secondsPerFrame = 0.166f;
	int textureIndex = 0;

	bool showing;

	public GameObject[] objectsToDisableWhileLoading;

	// Start is called before the first frame update
	void Start()
    {}

    // Update is called once per frame
    void Update()
	{
		// Advances one sprite about every 0.166 s, roughly six a second, and only while the
		// indicator is active; the index wraps to 0 at the array's end.
		if (indicator.gameObject.activeSelf && Time.time - lastFrameChange > secondsPerFrame)
		{
			lastFrameChange = Time.time;
			textureIndex++;
			if (textureIndex == indicatorTextures.Length)
				textureIndex = 0;
			indicator.sprite = indicatorTextures[textureIndex];
		}
	}

	public void Show()
	{
		foreach (var go in objectsToDisableWhileLoading)
			go.SetActive(false);

		showing = true;
		StartCoroutine(ShowCoroutine());
	}

	public void Hide()
    {
		foreach (var go in objectsToDisableWhileLoading)
			go.SetActive(true);

		showing = false;
		StartCoroutine(HideCoroutine());
	}

	public IEnumerator ShowCoroutine()
	{
		ShowLoadingIndicator(true);
		ShowBlurOverlay(true);

		// The ramp starts from whatever radius the material holds now.
		var blurLevel = GetComponent<Image>().material.GetFloat(Shader.PropertyToID("_Radius"));

		var startTime = Time.time;
		while(Time.time - startTime < blurTransitionTime)
		{
			if (!showing)
				yield break;

            // For example, 0.1 s into a 0.2 s transition gives 0.5, halfway from the starting
            // radius to 10.
            var blurPercent = Mathf.Clamp((Time.time - startTime) / blurTransitionTime, 0f, 1f);
			SetBlurLevel(Mathf.Lerp(blurLevel, maxBlurLevel, blurPercent));
			yield return null;
        }
		// The loop can exit before the percentage reaches 1, so this final set makes the radius
		// exactly the maximum.
		SetBlurLevel(maxBlurLevel);
    }

	public IEnumerator HideCoroutine()
	{
		ShowLoadingIndicator(false);
		ShowBlurOverlay(false);
        yield break;
    }

	private void SetBlurLevel(float blurLevel)
    {
        GetComponent<Image>().material.SetFloat(Shader.PropertyToID("_Radius"), blurLevel);
    }

	void ShowLoadingIndicator(bool show)
    {
		Debug.LogWarning("Setting laoding indicator : " + show.ToString());
        indicator.gameObject.SetActive(show);
    }

	void ShowBlurOverlay(bool show)
    {
        GetComponent<Image>().enabled = show;
    }
}
