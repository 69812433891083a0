// Stand-in for Unity's UnityEngine.Camera (engine not available here): nothing is rendered. The
// screen <-> world conversions are those of an orthographic camera about its transform's position
// (orthographicSize = half the screen height in world units; rotation and perspective are not
// modelled) over the whole screen (Screen.width x Screen.height).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        /// The first enabled camera, of an active scene object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.SceneObjects<Camera>(false))
                    if (c.enabled && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// z of the result = camera z + p.z (p.z is the distance in front of the camera).
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
        }

        /// z of the result = distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((w.x - c.x) / u + Screen.width / 2f, (w.y - c.y) / u + Screen.height / 2f, w.z - c.z);
        }
    }
}
