// Stand-in for the Firebase Unity SDK core: FirebaseApp, the editor URL setting and tasks already complete on return.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        internal string DatabaseUrl;

        FirebaseApp() { }
    }

    /// <summary>
    /// A Task that is already complete when the SDK call returns. Its ContinueWith runs the continuation
    /// at once on the caller's thread (a plain Task would queue it to the thread pool).
    /// </summary>
    public sealed class CompletedTask<T> : Task<T>
    {
        CompletedTask(Func<T> body) : base(body) { RunSynchronously(); }

        internal static CompletedTask<T> FromResult(T result) { return new CompletedTask<T>(() => result); }
        internal static CompletedTask<T> FromException(Exception error) { return new CompletedTask<T>(() => throw error); }

        public Task ContinueWith(Action<CompletedTask<T>> continuationAction)
        {
            try
            {
                continuationAction(this);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                // The SDK's continuation task would keep the error to itself; it is logged here.
                Debug.LogError("Exception in a task continuation: " + e);
                return Task.FromException(e);
            }
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>Kept only; the stand-in never contacts any URL.</summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
        {
            app.DatabaseUrl = databaseUrl;
        }
    }
}
