// Stand-in for UnityEngine.Camera as the UI uses it: an orthographic camera that maps world
// points to screen pixels. Nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int pixelWidth = 1280;
        public int pixelHeight = 720;
        // half the height it sees, in world units: one world unit a pixel, as the UI root here is not scaled
        public float orthographicSize = 360f;

        /// <summary>Where a world point shows on the screen, in pixels from the bottom left; z is its distance from the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float pixels_per_unit = orthographicSize == 0 ? 0 : (pixelHeight * 0.5f) / orthographicSize;
            return new Vector3(
                pixelWidth * 0.5f + (position.x - eye.x) * pixels_per_unit,
                pixelHeight * 0.5f + (position.y - eye.y) * pixels_per_unit,
                position.z - eye.z);
        }
    }
}
