using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class APIKeyLoader : MonoBehaviour
{
	private InputField inputField;
	private string apiKey;

	// Start is called before the first frame update
	void Start()
	{
		inputField = this.GetComponent<InputField>();

		// Load the API key from the file
		var apiKey = LoadApiKey();

		// If the API key exists, set it in the input field
		if (apiKey != null)
		{
			inputField.text = apiKey;
			this.apiKey = apiKey;
		}

		// Every finished edit, including an empty one, overwrites the key file.
		inputField.onEndEdit.AddListener(SaveApiKey);
	}

	/// <summary>
	/// Returns the file text as stored, including any trailing newline, or null if the file is
	/// absent.
	/// </summary>
	private string LoadApiKey()
	{
		var filePath = GetApiKeyPath();

		if (File.Exists(filePath))
		{
			return File.ReadAllText(filePath);
		}

		return null;
	}

	private void SaveApiKey(string apiKey)
	{
		this.apiKey = apiKey;
		var filePath = GetApiKeyPath();
		// Does nothing if the folder already exists; otherwise WriteAllText would fail on a
		// missing directory.
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));
		File.WriteAllText(filePath, apiKey);
	}

	private string GetApiKeyPath()
	{
		var data_path = Application.dataPath + "/../Fenvotec_Data/";
		return Path.Combine(data_path, "api-key.txt");
	}
}
