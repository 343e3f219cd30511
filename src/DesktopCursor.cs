/*
 * Each frame, slides this object along its local z to the distance of whatever the main camera
 * sees through it, or back near its starting depth when nothing is hit. The ray runs from the
 * camera through the object's world position, so the object stays on the same line of sight.
 */
using ZALVETIX.Common.Input.Utility;
using UnityEngine;

public class DesktopCursor : MonoBehaviour
{
	private float startDistance;
	private Quaternion startRotation;

	// Start is called before the first frame update
	void Start()
    {
		startDistance = this.transform.localPosition.z;
		startRotation = this.transform.localRotation;
	}

    // Update is called once per frame
    void Update()
    {
		var info = RaycastFromCamera();
		if (info.Hit.transform != null)
		{
			var hitDistance = Vector3.Distance(info.Hit.point, Camera.main.transform.position);
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, hitDistance);
		}
		else
		{
			// With no hit, the object sits 0.2 short of its start depth and its start rotation is
			// restored; a start z of 2 gives 1.8.
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, startDistance - 0.2f);
			this.transform.localRotation = startRotation;
		}
	}

	public RaycastInfo RaycastFromCamera()
	{
		var dir = (this.transform.position - Camera.main.transform.position).normalized;
		Physics.Raycast(Camera.main.transform.position, dir, out RaycastHit hitInfo, 100f);

		var info = new RaycastInfo()
		{
			Origin = Camera.main.transform.position,
			Direction = dir,
			Distance = 100f,
			Hit = hitInfo
		};

		return info;
	}
}
