/*
 * Shows the frame rate in a small GUI box at a chosen spot on screen. Update counts frames and
 * adds up elapsed time, and once more than a quarter second has built up it sets fps to frames
 * divided by time. OnGUI prints that value rounded down. The box position is worked out once in
 * Start from the screen size.
 */
using UnityEngine;

namespace Mobile.Utils.Mono
{
    class FPS : MonoBehaviour
    {
        enum Corners
        {
            UpLeft = 0,
            UpRight,
            DownLeft,
            DownRight,
            TopCenter
        }

        [SerializeField]
        private Corners _cornverToView = Corners.DownLeft;


        int frameCount = 0;
        float dt = 0.0f;
        float fps = 0.0f;
        const float updateRate = 4.0f;  // 4 updates per sec.

        private float _x;
        private float _y;

        void Start()
        {
            RecalculateXY();
        }

        void Update()
        {
            frameCount++;
            dt += Time.deltaTime;
            if (dt > 1.0 / updateRate)
            {
                // For example, 16 frames over 0.26 s give 61.5, which is shown as "61 FPS".
                fps = frameCount / dt;
                frameCount = 0;
                // Subtracting the interval instead of zeroing keeps the leftover time (0.01 s in
                // that example) for the next sample.
                dt -= 1.0f / updateRate;
            }
        }

        void OnGUI()
        {
           GUI.Box(new Rect(_x, _y, 70, 22), Mathf.Floor(fps) + " FPS");
        }

        private void RecalculateXY()
        {
            var width = Screen.width;
            var height = Screen.height;

            // Offsets of 80 and 32 leave margins around the 70 by 22 box. TopCenter sets x to half
            // the width minus 30, e.g. 930 on a 1920-wide screen.
            switch (_cornverToView)
            {
                case Corners.UpLeft:
                    _x = 2;
                    _y = 2;
                    break;
                case Corners.UpRight:
                    _x = width - 80;
                    _y = 2;
                    break;
                case Corners.DownRight:
                    _x = width - 80;
                    _y = height - 32;
                    break;
                case Corners.DownLeft:
                    _x = 2;
                    _y = height - 32;
                    break;
                case Corners.TopCenter:
                    _x = width * 0.5f - 30;
                    _y = 2;
                    break;
            }

        }
    }
}
