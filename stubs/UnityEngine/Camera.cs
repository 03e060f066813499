// Stand-in for UnityEngine.Camera (the Unity engine is not available here): Camera.main, and rays from the camera along its forward (the host aims by turning the camera).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object found in EngineLoop.findObjects(typeof(Camera), false))
                {
                    Camera camera = (Camera)found;
                    if (!camera.enabled)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    if (first == null)
                    {
                        first = camera;
                    }
                }
                return first;
            }
        }

        // The screen point is ignored: the ray goes from the camera along its forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }
}
