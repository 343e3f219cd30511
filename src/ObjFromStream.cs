using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

using Dummiesman;

public class ObjFromStream : MonoBehaviour
{
	public string url = "https://models.example/data/obj/lamp.obj";

	IEnumerator Start()
	{
		WWW www = new WWW(url);
		// Waits a frame at a time, so the application keeps running while the file downloads.
		yield return www;

		//set the downloaded textStream to MemoryStream
		var textStream = new MemoryStream(Encoding.UTF8.GetBytes(www.text));
		//importing at runtime is as easy as calling Load
		var loadedObj = new OBJLoader().Load(textStream);
	}
}
