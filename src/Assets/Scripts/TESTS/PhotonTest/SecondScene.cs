/*
 * Stops the screen from dimming and the device from sleeping once this component starts.
 */
using UnityEngine;

namespace Assets.Scripts.TESTS.PhotonTest
{
    class SecondScene : MonoBehaviour
    {
        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
