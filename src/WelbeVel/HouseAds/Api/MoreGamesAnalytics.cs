/*
 * Analytics click button whose Reset fills in the More Games category and Click action.
 */
namespace WelbeVel.HouseAds.Api
{
	public class MoreGamesAnalytics : HouseAdAnalyticsBase
	{
		private void Reset()
		{
			_eventCategory = "More Games";
			_eventAction = "Click";
		}
	}
}
