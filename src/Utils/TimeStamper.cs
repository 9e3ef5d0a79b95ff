/*
 * Keeps a countdown end time that survives restarts by storing it in PlayerPrefs under "gameTimer"
 * as a DateTime binary value. Init loads it, falling back to UnbiasedTime's current time when
 * nothing is stored. AddSeconds extends it, ResetCountDown sets it to now, and both save the new
 * value.
 */
using System;
using UnityEngine;

namespace Utils
{
    // Use it like a singleton class
    public static class TimeStamper
    {
        private static DateTime _timeStampPoint;

        public static void Init()
        {
            _timeStampPoint = ReadTimestamp("gameTimer", UnbiasedTime.Instance.Now());
        }

        public static void AddSeconds(int seconds)
        {
            _timeStampPoint = _timeStampPoint.AddSeconds(seconds);
            WriteTimestamp("gameTimer", _timeStampPoint);
        }

        public static void ResetCountDown()
        {
            _timeStampPoint = UnbiasedTime.Instance.Now();
            WriteTimestamp("gameTimer", _timeStampPoint);
        }

        public static int GetSecRemaining()
        {
            double timeToC2C = (_timeStampPoint - UnbiasedTime.Instance.Now()).TotalSeconds;

            // End times in the past report 0; otherwise Convert.ToInt32 rounds to the nearest
            // value with ties to even, so 2.5 seconds gives 2.
            return timeToC2C < 0 ? 0 : Convert.ToInt32((_timeStampPoint - UnbiasedTime.Instance.Now()).TotalSeconds);
        }

        private static DateTime ReadTimestamp(string key, DateTime defaultValue)
        {
            Int64 dateTimeInt = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
            // The "0" default means no value is stored, so the fallback time is used.
            if (dateTimeInt == 0)
            {
                return defaultValue;
            }
            return DateTime.FromBinary(dateTimeInt);
        }

        private static void WriteTimestamp(string key, DateTime time)
        {
            PlayerPrefs.SetString(key, time.ToBinary().ToString());
        }
    }
}
