/*
 * PutExtra returns the same Intent so calls can be chained. A repeated key overwrites its earlier
 * value, and GetString returns null for a key that was never put.
 */
using System.Collections.Generic;

// A scene to open and the strings handed to it.
public class Intent
{
    private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

    public string SceneName { get; private set; }

    public Intent(string sceneName)
    {
        SceneName = sceneName;
    }

    public Intent PutExtra(string key, string value)
    {
        extras[key] = value;
        return this;
    }

    public string GetString(string key)
    {
        string value;
        extras.TryGetValue(key, out value);
        return value;
    }
}
