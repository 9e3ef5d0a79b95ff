using UnityEngine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements
{
    public class BackgroundCameraController : MonoBehaviour
    {
        [SerializeField]
        private BackgroundCamera _backgrCamera;

        /// <summary>
        /// LateUpdate runs after movement in Update, so the tilt uses this frame's final position.
        /// </summary>
        void LateUpdate()
        {
            _backgrCamera.TurnByTransform(transform);
        }
    }
}
