/*
 * Singleton that sends Firebase Analytics events by name, translating each FBEventType value into
 * its event string through a fixed lookup table.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;
using eSavca.Utils.Singletons;

public class FirebaseAnal : SingletonMonoBehaviour<FirebaseAnal>
{
    public enum FBEventType
    {
        FastBattleBots,
        CreateServer,
        StartServer,
        EndMatch
    }



    private Dictionary<FBEventType, string> _eventNames = new Dictionary<FBEventType, string>()
    { 
        {FBEventType.FastBattleBots, "FastBattleBots"},
        {FBEventType.CreateServer, "CreateServer"},
        {FBEventType.StartServer, "StartServer"},
        {FBEventType.EndMatch, "EndMatch"},

    };

    public void LogEvent(FBEventType type)
    {
        // The indexer throws for a type missing from the table; every current enum value has an
        // entry.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(_eventNames[type]);
    }
}
