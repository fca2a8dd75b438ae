// Stand-in for the engine's Camera: a plain top-down projection that needs no renderer.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 50;
        public float fieldOfView = 60;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        /// <summary>Straight down from the camera's height, shifted from the camera's x and z by the point's offset from the screen centre.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p), Vector3.down);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y, c.z + (p.y - pixelHeight / 2f) * UnitsPerPixel);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.z - c.z) / UnitsPerPixel + pixelHeight / 2f, c.y - w.y);
        }
    }
}
