using System;
using System.Collections;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Small helpers shared by the whole game: delayed calls for StartCoroutine, clearing a
    /// container, splitting strings and placing menus by screen aspect.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Waits the given seconds of game time, then runs the action.
        /// </summary>
        public static IEnumerator SecondsMethod(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        /// <summary>
        /// Waits one frame, then runs the action.
        /// </summary>
        public static IEnumerator FramedMethod(Action action)
        {
            yield return null;
            action();
        }

        /// <summary>
        /// Destroys every child of the container; the container itself stays.
        /// </summary>
        public static void ClearContainer(this Transform container)
        {
            foreach (Transform child in container)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Splits by the whole splitter string and drops empty parts, so "Card_12" split by
        /// "Card_" gives { "12" }.
        /// </summary>
        public static string[] SplitString(this string source, string splitter)
        {
            return source.Split(new string[] { splitter }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns the x value for this screen's aspect, found on the line through the value for
        /// a 4:3 screen (xPair.x) and the value for a 16:9 screen (xPair.y).
        /// </summary>
        public static float CalculateDistanceByAspect(Vector2 screenSize, Vector2 xPair)
        {
            float aspect = screenSize.x / screenSize.y;
            float t = (aspect - 4f / 3f) / (16f / 9f - 4f / 3f);
            return xPair.x + (xPair.y - xPair.x) * t;
        }
    }
}
