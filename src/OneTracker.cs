/*
 * Both methods forward their arguments unchanged to Firebase Analytics, adding no checks,
 * buffering or renaming of events or properties.
 */
using Firebase.Analytics;

// Sends analytics events.
public class OneTracker : SingletonDontDestroyMono<OneTracker>
{
    public void TriggerEvent(string eventName, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(eventName, parameters);
    }

    public void SetUserProperty(string name, string property)
    {
        FirebaseAnalytics.SetUserProperty(name, property);
    }
}
