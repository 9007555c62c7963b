/*
 * Base for MonoBehaviours that use analytics. It reads the handler from WelbeVelManager in Start,
 * so _analytics is null until then.
 */
using UnityEngine;

namespace WelbeVel.Analytics.Api
{
    public abstract class AnalyticsBehaviourBase : MonoBehaviour
    {
        #region Attributes.

        protected IAnalyticsHandler _analytics;

        #endregion

        protected virtual void Start()
        {
            _analytics = WelbeVelManager.AnalyticsHandler;
        }
    }
}
