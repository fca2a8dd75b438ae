using UnityEngine;

/// <summary>
/// Drags the camera with the left mouse button and pinch-zooms with two touches from each touch's
/// deltaPosition.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    Vector3 hit_position = Vector3.zero;
    Vector3 current_position = Vector3.zero;
    Vector3 camera_position = Vector3.zero;

    public bool canMove = true;

    float z;


    public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.

    Camera mCamera;

    Vector3 dragOrigin;
    Vector3 lastPosition;

    public float mouseSensitivity = 1f;

    void Start()
    {
        mCamera = GetComponent<Camera>();
    }

    void Update()
    {
        // canMove blocks only the mouse drag; the pinch zoom below still runs.
        if(canMove){

        if (Input.GetMouseButtonDown(0))
        {
            // Drag start in screen space; each later frame moves the camera relative to this and
            // not frame by frame, so error does not build up.
            hit_position = Input.mousePosition;
            camera_position = transform.position;
        }

        if (Input.GetMouseButton(0))
        {
            current_position = Input.mousePosition;
            LeftMouseDrag();
        }
                
        }
        
        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			if (mCamera.orthographic)
			{
				// ... change the orthographic size based on the change in distance between the touches.
				mCamera.orthographicSize += deltaMagnitudeDiff * 0.5f;
					
				// Make sure the orthographic size never drops below 0.1.
				mCamera.orthographicSize = Mathf.Max(mCamera.orthographicSize, 0.1f);
			}
			else
			{
				// Otherwise change the field of view based on the change in distance between the touches.
				mCamera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
				
				// Clamp the field of view to make sure it's between 3 and 15.
				mCamera.fieldOfView = Mathf.Clamp(mCamera.fieldOfView, 3f, 15f);
			}

            
        }
    }

    void LeftMouseDrag()
    {
        // A perspective camera needs the ground's depth, the camera's height, to place both points.
        current_position.z = hit_position.z = camera_position.y;
        // Uses Camera.main, not mCamera, so the drag is correct only when this is the main camera.
        Vector3 pos_move = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);

        // Inverted so the world follows the cursor rather than the camera.
        pos_move*= -1;

        Vector3 p = camera_position + pos_move;

        // Height held at 75, so dragging never changes altitude.
        p.y = 75;

        transform.position = p;
    }
}
