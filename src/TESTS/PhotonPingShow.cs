/*
 * Shows the current Photon ping in a small box on screen.
 */
using UnityEngine;

namespace TESTS
{
    class PhotonPingShow : MonoBehaviour
    {
        void Start()
        {
        }

        private void OnGUI()
        {
            // The 100x20 box ends 20 pixels from the right edge and 10 from the bottom.
            GUI.Box(new Rect(Screen.width - 120, Screen.height - 30, 100, 20), "PING: " + PhotonNetwork.GetPing());
        }
    }
}
