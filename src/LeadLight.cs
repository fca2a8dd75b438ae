/*
 * In each frame where following is true and lookAtObject is set, turns this object to face that
 * target.
 */
using UnityEngine;

public class LeadLight : MonoBehaviour
{
	public Transform lookAtObject;

	public bool following;

	private void Update()
	{
		if (following && lookAtObject)
		{
			transform.LookAt(lookAtObject.position);
		}
	}
}
