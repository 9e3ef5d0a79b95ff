/*
 * Sets the camera's orthographic half-height to 5.4, giving a view 10.8 units tall.
 */
using UnityEngine;

namespace Utils
{
    [RequireComponent(typeof(Camera))]
    public class CameraOrtoResizer : MonoBehaviour
    {
        void Start()
        {
            GetComponent<Camera>().orthographicSize = 5.4f;
        }
    }
}
