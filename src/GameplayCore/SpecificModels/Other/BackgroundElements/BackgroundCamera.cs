using UnityEngine;
using eSavca.Utils.Singletons;
using UnityStandardAssets.ImageEffects;



namespace GameplayCore.SpecificModels.Other.BackgroundElements
{
    public class BackgroundCamera : SingletonMonoBehaviour<BackgroundCamera>
    {

        private Vector3 _remRotation = Vector3.zero;

        /// <summary>
        /// Tilts the background camera from the followed transform's world position.
        /// </summary>
        public void TurnByTransform(Transform warriorTransform)
        {
            Vector3 deltaPos = warriorTransform.position;

            // Skips work while the target has not moved since the last call.
            if (_remRotation == deltaPos) return;
            _remRotation = deltaPos;

            // Position is scaled by 1/15 and swapped, so x = 30 gives a yaw of 2 degrees and y =
            // 30 a pitch of -2 degrees.
            deltaPos.x /= 15;
            deltaPos.y /= -15;

            var tmp = deltaPos.y;
            deltaPos.y = deltaPos.x;
            deltaPos.x = tmp;


            deltaPos.z = 0;

            transform.eulerAngles = deltaPos;



        }
    }
}
