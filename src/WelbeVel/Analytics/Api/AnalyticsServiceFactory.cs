/*
 * A factory for analytics services whose null identifier is the lowercased type name of
 * NullAnalyticsService, "nullanalyticsservice".
 */
using WelbeVel.Common.Impl;

namespace WelbeVel.Analytics.Api
{
    public class AnalyticsServiceFactory : DefaultFactoryBase<IAnalyticsService>
    {
        #region Attributes.

        private string _nullService;

        #endregion

        #region Constructors.

        public AnalyticsServiceFactory() : base()
        {
            // Worked out once per factory: "NullAnalyticsService" lowercased.
            _nullService = typeof(NullAnalyticsService).Name.ToLower();
        }

        #endregion

        #region Implemented methods of DefaultFactory<IAnalyticsService>

        public override string GetNullIdentifier()
        {
            return _nullService;
        }

        #endregion
    }
}
