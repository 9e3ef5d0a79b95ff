using System.Collections.Generic;
using System.IO;
using Database.PlayerData;
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Game.Tests.Services
{
    /// <summary>
    /// Shared set-up for the service tests: collects the alerts the game raises and the lines the
    /// stand-ins log, and reads the cloud database file.
    /// </summary>
    public abstract class ServicesTest : GameTest
    {
        protected readonly List<string> Alerts = new List<string>();
        protected readonly List<string> Logs = new List<string>();

        protected ServicesTest()
        {
            GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnAlert(BaseEvent e)
        {
            Alerts.Add((string)((Pack)((StreamEvent)e).Data).Parameters[0]);
        }

        private void OnLog(string text, string stack, LogType type)
        {
            Logs.Add(text);
        }

        protected static FirebaseRDB Db { get { return FirebaseRDB.Instance; } }

        protected static UserData Profile { get { return ProfManager.Instance.DataGameProgress; } }

        /// <summary>The signed-in user's node in the cloud database file.</summary>
        protected JObject CloudUser()
        {
            return (JObject)JObject.Parse(File.ReadAllText(DbFile))["users"]["user-1"];
        }

        protected JObject CloudRating()
        {
            return (JObject)JObject.Parse(File.ReadAllText(DbFile))["raiting"];
        }
    }
}
