// Replacement for the asset-store camera controller BE.MobileRTSCam: only the members the scripts call; it puts the camera at the followed object plus its offset.
using UnityEngine;

namespace BE
{
    public class MobileRTSCam : MonoBehaviour
    {
        public static bool cameraCanMove = true;
        public static bool rotateEnabled = true;

        public Transform curObj;
        public Vector3 targetOffsetFollow;

        public static void TurnRotateFunctions(bool on) { rotateEnabled = on; }

        public void SetTargetPosition()
        {
            if (curObj) transform.position = curObj.position + targetOffsetFollow;
        }

        void Update()
        {
            if (cameraCanMove && curObj) SetTargetPosition();
        }
    }
}
