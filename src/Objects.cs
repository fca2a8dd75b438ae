/*
 * Lets touches drag objects tagged Stage. A touch that begins on one selects it and stores the
 * offset from the hit point to the object's origin. Moves raycast against mMask and place the
 * object at the hit point plus that offset, with y = 0. Ending or cancelling the touch drops the
 * selection.
 */
using UnityEngine;

public class Objects : MonoBehaviour
{
    public Camera mCamera;
	[SerializeField]private bool onStage;
    public LayerMask mMask;
	[SerializeField]private GameObject mSelectedObj;

	Transform selection;
    
	Vector3 dist;

	void Update ()
	{
		foreach(Touch touch in Input.touches)
		{
			Ray ray = mCamera.ScreenPointToRay(touch.position);
			switch (touch.phase)
			{
				case TouchPhase.Began:
					RaycastHit hitBegan;
					if(Physics.Raycast(ray, out hitBegan, Mathf.Infinity))
					{
						if(hitBegan.collider.CompareTag("Stage"))
                        {
							onStage = true;
							mSelectedObj = hitBegan.collider.gameObject;
						}
					}

					if (hitBegan.collider != null)
					{
						// The offset keeps the grabbed point under the finger instead of snapping
						// the object's origin to it.
						dist = new Vector3(hitBegan.transform.position.x,hitBegan.transform.position.y,hitBegan.transform.position.z) - hitBegan.point;
					}

					break;

				case TouchPhase.Moved:
					RaycastHit hitMoved;

					// Moves act only on a selection made in Began, and only when the ray hits a
					// layer in mMask.
					if(mSelectedObj != null && Physics.Raycast(ray, out hitMoved, Mathf.Infinity, mMask))
					{
						Vector3 setPos = hitMoved.point + dist;
						setPos.y = 0;
						mSelectedObj.transform.position = setPos;
					}

					break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					mSelectedObj = null;
					break;
			}
		}
	}

}
