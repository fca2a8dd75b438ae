/*
 * Lets the mouse drag any collider tagged "MovingObject" while its height stays fixed.
 */
using UnityEngine;

public class MovingObjects : MonoBehaviour
{
	private Transform objectToDrag;

	private Vector3 offSet;

	private float dist;

	private float yPos;

	public Camera camObj;

	private void Update()
	{
		Ray ray = camObj.ScreenPointToRay(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			if (!objectToDrag && Physics.Raycast(ray, out var hitInfo, Mathf.Infinity) && hitInfo.collider.tag == "MovingObject")
			{
				objectToDrag = hitInfo.transform;
				// The grab offset and the ray distance are stored when the press starts. A later
				// frame places the object at that distance along the new mouse ray plus the
				// offset, with y reset to the starting height.
				offSet = objectToDrag.position - hitInfo.point;
				dist = (ray.origin - hitInfo.point).magnitude;
				yPos = objectToDrag.position.y;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			objectToDrag = null;
		}
		// This step also runs in the frame of the press, so a new grab moves the object at once.
		if (objectToDrag)
		{
			Vector3 point = ray.GetPoint(dist) + offSet;
			point.y = yPos;
			objectToDrag.position = point;
		}
	}
}
