/*
 * Stops every child particle system after duration seconds and destroys the object cleanUpTime
 * seconds later, so particles already emitted can finish; the defaults give 0.5 s, then 3.5 s in
 * total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialEffect : MonoBehaviour
{
	public float duration = 0.5f;
	public float cleanUpTime = 3f;

	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(DurationStop());
	}

	IEnumerator DurationStop()
	{
		yield return new WaitForSeconds(duration);
		foreach (var ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Stop();
		}
		StartCoroutine(WaitForDestruction(cleanUpTime));
	}

	IEnumerator WaitForDestruction(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(this.gameObject);
	}
}
