// Replacement for the asset-store spline follower Battlehub.SplineEditor.SplineFollow: while IsRunning it moves its transform along its points, and stops at the last.
using UnityEngine;

namespace Battlehub.SplineEditor
{
    public class SplineFollow : MonoBehaviour
    {
        public Transform[] points;
        public float speed = 20;
        public bool IsRunning;
        int next;

        void Update()
        {
            if (!IsRunning || points.Length == 0) return;
            transform.position = Vector3.MoveTowards(transform.position, points[next].position, speed * Time.deltaTime);
            if (transform.position == points[next].position && ++next == points.Length)
            {
                next = 0;
                IsRunning = false;
            }
        }
    }
}
