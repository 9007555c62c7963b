/*
 * Analytics click button whose Reset fills in the banner house-ad category and Click action.
 */
namespace WelbeVel.HouseAds.Api
{
	public class HouseAdBannerAnalytics : HouseAdAnalyticsBase
	{
		private void Reset()
		{
			_eventCategory = "House Ad - Banner Ad";
			_eventAction = "Click";
		}
	}
}
