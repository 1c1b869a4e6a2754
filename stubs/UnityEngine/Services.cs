// Stand-in for Unity's ad service (UnityEngine.Advertisements: not ready until Initialize; Show displays
// nothing and answers Finished) and analytics (UnityEngine.Analytics: CustomEvent prints the event).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId) { initialized = true; }
        /// <summary>
        /// The placement id is ignored: once initialized, every placement reads as ready.
        /// </summary>
        public static bool IsReady(string placementId = null) { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Print("ad " + (placementId ?? "video") + " shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset() { initialized = false; }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print("analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
