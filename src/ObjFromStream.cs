using System.IO;
using System.Text;
using UnityEngine;

using Dummiesman;

public class ObjFromStream : MonoBehaviour
{
	public string url = "https://models.example/data/obj/lamp.obj";

	void Start()
	{
		WWW www = new WWW(url);
		while (!www.isDone)
			System.Threading.Thread.Sleep(1);

		//set the downloaded textStream to MemoryStream
		var textStream = new MemoryStream(Encoding.UTF8.GetBytes(www.text));
		//importing at runtime is as easy as calling Load
		var loadedObj = new OBJLoader().Load(textStream);
	}
}
