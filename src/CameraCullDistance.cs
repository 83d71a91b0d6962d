using UnityEngine;

namespace Survival
{
    public class CameraCullDistance : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            Camera cam = GetComponent<Camera>();
            float[] distances = new float[32];
            // Objects on layer 13 are culled beyond 50 units; 0 on every other layer keeps the far
            // plane.
            distances[13] = 50;
            cam.layerCullDistances = distances;
        }
    }
}
