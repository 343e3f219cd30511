using UnityEngine;

/// <summary>
/// Holds only a camera reference set in the Inspector; Start and Update are empty.
/// </summary>
public class FenvotecCaptureFromCamera : MonoBehaviour
{
	public Camera recordingCamera;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
