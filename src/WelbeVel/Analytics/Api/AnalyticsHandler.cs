/*
 * Forwards each logging and session call unchanged to the IAnalyticsService given at construction.
 * Building the handler also creates an AnalyticsBehaviourSession object. That object fetches the
 * handler back from WelbeVelManager and calls StartSession and StopSession on it, so session calls
 * reach the service through this same class.
 */
using UnityEngine;

namespace WelbeVel.Analytics.Api
{
    public class AnalyticsHandler : IAnalyticsHandler
    {
        #region Attributes.

        /// <summary>
        /// The backend that every public method calls. It is set once and never replaced.
        /// </summary>
        private IAnalyticsService _analyticsService;

        #endregion

        #region Properties.

        public IAnalyticsService AnalyticsService { get { return _analyticsService; } }

        #endregion

        #region Constructors

        /// <summary>
        /// The service is stored before the session object is created. The session object's Start
        /// runs later and will call StartSession, which reads this field.
        /// </summary>
        public AnalyticsHandler(IAnalyticsService analyticsService)
        {
            _analyticsService = analyticsService;

            // Its Start runs later and reads WelbeVelManager.AnalyticsHandler, so this handler
            // must be registered there by then. Constructing a second handler creates a second
            // session object.
            var gameObject = new GameObject("AnalyticsBehaviourSession");
            gameObject.AddComponent<AnalyticsBehaviourSession>();
        }

        #endregion

        #region Public Methods.

        /// <summary>
        /// All arguments, including the long value, are passed through without checks or changes.
        /// </summary>
        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
        {
            _analyticsService.LogEvent(eventCategory, eventAction, eventLabel, value);
        }

        public void LogException(string exceptionDescription, bool isFatal)
        {
            _analyticsService.LogException(exceptionDescription, isFatal);
        }

        public void LogScreen(string title)
        {
            _analyticsService.LogScreen(title);
        }

        public void LogSocial(string socialNetwork, string socialAction, string socialTarget)
        {
            _analyticsService.LogSocial(socialNetwork, socialAction, socialTarget);
        }

        /// <summary>
        /// Normally reached through AnalyticsBehaviourSession.Start, not only by direct callers.
        /// </summary>
        public void StartSession()
        {
            _analyticsService.StartSession();
        }

        public void StopSession()
        {
            _analyticsService.StopSession();
        }

        #endregion
    }
}
