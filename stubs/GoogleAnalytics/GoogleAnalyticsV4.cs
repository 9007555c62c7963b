// Stand-in for the Google Analytics for Unity plugin (GoogleAnalyticsV4): an analytics service with no
// network. Its instance exists without a scene; each hit is printed and kept in Hits.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    /// <summary>Every hit received, in order (e.g. "LogScreen: Menu"); kept across Engine.Reset.</summary>
    public readonly List<string> Hits = new List<string>();

    private void Hit(string hit)
    {
        Hits.Add(hit);
        Debug.Log("GoogleAnalytics " + hit);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
        Hit("LogEvent: " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);

    public void LogException(string exceptionDescription, bool isFatal) =>
        Hit("LogException: " + exceptionDescription + ", " + isFatal);

    public void LogScreen(string title) => Hit("LogScreen: " + title);

    public void LogSocial(string socialNetwork, string socialAction, string socialTarget) =>
        Hit("LogSocial: " + socialNetwork + ", " + socialAction + ", " + socialTarget);

    public void StartSession() => Hit("StartSession");

    public void StopSession() => Hit("StopSession");
}
