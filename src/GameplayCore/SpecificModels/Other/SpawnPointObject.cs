using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other
{
    public class SpawnPointObject : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _particleSystem = null;

        /// <summary>
        /// Hides the marker by flattening its Y scale to 0, with a tween or at once.
        /// </summary>
        public void Deactivate(bool animated = false)
        {
            _particleSystem.gameObject.SetActive(false);
            if (animated)
            {
                iTween.ScaleTo(gameObject, iTween.Hash("y", 0f, "time", .25f, "easetype",
                    iTween.EaseType.easeInBack));

            }
            else
            {
                transform.localScale = new Vector3(1, 0f, 1);
            }

        }

        public void LaunchAnimation()
        {
            // Stops running tweens and the previous run so rapid relaunches restart the 2 second
            // timer.
            iTween.Stop(gameObject);
            StopCoroutine("LaunchAnimationPerform");
            StartCoroutine("LaunchAnimationPerform");
        }

        private IEnumerator LaunchAnimationPerform()
        {
            _particleSystem.gameObject.SetActive(true);
            iTween.ScaleTo(gameObject, iTween.Hash("y", 1f, "time", .25f, "easetype",
                    iTween.EaseType.easeOutBack));
            // Marker stays visible 2 seconds, then flattens itself.
            yield return new WaitForSeconds(2);
            Deactivate(true);
        }
    }
}
