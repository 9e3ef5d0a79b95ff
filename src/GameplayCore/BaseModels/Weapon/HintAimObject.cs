/*
 * Shows the hint sprites for one second after a shot and then hides them; shots while they are
 * visible do not extend the time.
 */
using eSavca.Utils;
using UnityEngine;

namespace GameplayCore.BaseModels.Weapon
{
    public class HintAimObject : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer[] _hints;
        /// <summary>
        /// Seconds left to show the sprites; a negative value means they are hidden and idle.
        /// </summary>
        private float _timeCount;

        public void OnShoot()
        {
            if(_timeCount > 0)
                return;
            
            _hints.Each((item, count) =>
            {
                item.gameObject.SetActive(true);
            });
            _timeCount = 1; //sec
        }

        /// <summary>
        /// It starts at 0, so the first frame drops it below zero and hides the sprites once.
        /// </summary>
        private void Update()
        {
            if(_timeCount < 0)
                return;
           
            _timeCount -= Time.deltaTime;
            if (_timeCount < 0)
            {
                _hints.Each((item, count) =>
                {
                    item.gameObject.SetActive(false);
                });
            }
        }
    }
    /* END HintAimObject */
}
