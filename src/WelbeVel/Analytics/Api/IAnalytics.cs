namespace WelbeVel.Analytics.Api
{
    /// <summary>
    /// The game's analytics entry point: events, exceptions, screens, social actions and the session.
    /// </summary>
    public interface IAnalyticsHandler
    {
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value);
        void LogException(string exceptionDescription, bool isFatal);
        void LogScreen(string title);
        void LogSocial(string socialNetwork, string socialAction, string socialTarget);
        void StartSession();
        void StopSession();
    }

    /// <summary>
    /// One analytics backend that the handler forwards to.
    /// </summary>
    public interface IAnalyticsService
    {
        void LogEvent(string eventCategory, string eventAction, string eventLabel, long value);
        void LogException(string exceptionDescription, bool isFatal);
        void LogScreen(string title);
        void LogSocial(string socialNetwork, string socialAction, string socialTarget);
        void StartSession();
        void StopSession();
    }
}
