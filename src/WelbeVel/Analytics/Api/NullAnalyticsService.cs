/*
 * An IAnalyticsService in which every method takes its arguments and returns without doing
 * anything. Callers can use the analytics API with no backend behind it.
 */
namespace WelbeVel.Analytics.Api
{
    public class NullAnalyticsService : IAnalyticsService
    {
        #region Constructors.

        public NullAnalyticsService() { }

        #endregion

        #region Methods.

        /// <summary>
        /// Nothing is recorded, and no argument is checked, so null strings are accepted.
        /// </summary>
        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) { }
        public void LogException(string exceptionDescription, bool isFatal) { }
        public void LogScreen(string title) { }
        public void LogSocial(string socialNetwork, string socialAction, string socialTarget) { }
        public void StartSession() { }
        public void StopSession() { }

        #endregion
    }
}
