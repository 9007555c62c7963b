/*
 * Ties an analytics session to this object: Start begins it, DontDestroyOnLoad keeps it across
 * scene loads, and OnDestroy stops it.
 */
using UnityEngine;

namespace WelbeVel.Analytics.Api
{
    public class AnalyticsBehaviourSession : AnalyticsBehaviourBase
    {
        protected override void Start()
        {
            // Must run first so that _analytics is set before StartSession is called.
            base.Start();
            _analytics.StartSession();
            DontDestroyOnLoad(this);
        }

        private void OnDestroy()
        {
            _analytics.StopSession();
        }
    }
}
