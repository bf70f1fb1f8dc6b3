// Stand-in for Firebase Analytics (Firebase.Analytics): events and user properties go to the log.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string n, v;
        public Parameter(string name, string value) { n = name; v = value; }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Events only go to the Unity log here, unlike Firebase.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("Analytics event " + name + string.Concat((parameters ?? new Parameter[0]).Select(p => " " + p.n + "=" + p.v)));
        public static void SetUserProperty(string name, string property) => Debug.Log("Analytics user property " + name + "=" + property);
    }
}
