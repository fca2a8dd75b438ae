/*
 * Pans, pinch-zooms and twist-rotates an orthographic camera from touch, keeping last frame's
 * touches in oldTouchPositions. A null in slot 1 marks one-finger mode, and two nulls mark no
 * touch. When the finger count changes, the frame only records new anchors, so the camera doesn't
 * jump.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour {
    
    private Vector2 oldTouchVector;
    private float oldTouchDistance;
    private Vector2?[] oldTouchPositions = {
        null,
        null
    };

    void Update() {
        if(Input.touchCount == 0){
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if(Input.touchCount == 1){
            // This also re-anchors right after a two-finger gesture, while slot 1 is still set.
            if(oldTouchPositions[0] == null || oldTouchPositions[1] != null){
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null; 
            }
            else{
				Vector2 touchtoupdate = Input.GetTouch(0).position;
                // orthographicSize * 2 / pixelHeight converts pixels to world units, so the view
                // moves with the finger.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - touchtoupdate) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight * 2f));
                oldTouchPositions[0] = touchtoupdate;
            }
        }
        else{
            if(oldTouchPositions[1] == null){
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = Input.GetTouch(1).position;
                oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
                oldTouchDistance = oldTouchVector.magnitude;
            }
            else{
                Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);

                Vector2[] touches = { Input.GetTouch(0).position, Input.GetTouch(1).position };
                Vector2 touchDelta = touches[0] - touches[1];
                float toucDelta = touchDelta.magnitude;
                // Shifting to the old midpoint, rotating and scaling, then shifting back from the
                // new midpoint keeps the world point under the fingers in place.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));
                // The angle is the asin of the cross product divided by both lengths.
                transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * touchDelta.x - oldTouchVector.x * touchDelta.y) / oldTouchDistance / toucDelta, -1, 1)) / Mathf.Deg2Rad));
                // The size scales by old distance over new distance: spreading the fingers from
                // 100 to 200 pixels halves it.
                GetComponent<Camera>().orthographicSize *= oldTouchDistance / toucDelta;

                transform.position -= transform.TransformDirection((Vector3)((touches[0] + touches[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));

                oldTouchPositions[0] = touches[0];
                oldTouchPositions[1] = touches[1];
                oldTouchVector = touchDelta;
                oldTouchDistance = toucDelta;
            }
        }
    }
}
