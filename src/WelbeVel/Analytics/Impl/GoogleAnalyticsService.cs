/*
 * An adapter that sends each IAnalyticsService call, with the same arguments, to the
 * GoogleAnalyticsV4.instance singleton. It keeps no state. Each call reads the instance anew, so
 * that object must exist when any method is called, including the StartSession that
 * AnalyticsBehaviourSession triggers.
 */
using WelbeVel.Analytics.Api;

namespace WelbeVel.Analytics.Impl
{
    public class GoogleAnalyticsService : IAnalyticsService
    {
        public GoogleAnalyticsService() { }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
        {
            GoogleAnalyticsV4.instance.LogEvent(eventCategory, eventAction, eventLabel, value);
        }

        public void LogException(string exceptionDescription, bool isFatal)
        {
            GoogleAnalyticsV4.instance.LogException(exceptionDescription, isFatal);
        }

        public void LogScreen(string title)
        {
            GoogleAnalyticsV4.instance.LogScreen(title);
        }

        public void LogSocial(string socialNetwork, string socialAction, string socialTarget)
        {
            GoogleAnalyticsV4.instance.LogSocial(socialNetwork, socialAction, socialTarget);
        }

        /// <summary>
        /// Session start and stop pair up through AnalyticsBehaviourSession's Start and OnDestroy.
        /// </summary>
        public void StartSession()
        {
            GoogleAnalyticsV4.instance.StartSession();
        }

        public void StopSession()
        {
            GoogleAnalyticsV4.instance.StopSession();
        }
    }
}
