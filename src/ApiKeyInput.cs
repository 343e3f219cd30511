/*
 * Prefills the input from the stored "api-key" preference on start; Load writes the field's text
 * back, flushes preferences and loads build-index scene 0.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ApiKeyInput : MonoBehaviour
{
	public InputField input;

	// Start is called before the first frame update
	void Start()
	{
		if (PlayerPrefs.HasKey("api-key"))
		{
			var key = PlayerPrefs.GetString("api-key");
			input.text = key;
		}
	}

	public void Load()
	{
		PlayerPrefs.SetString("api-key", input.text);
		PlayerPrefs.Save();
		SceneManager.LoadScene(0);
	}
}
