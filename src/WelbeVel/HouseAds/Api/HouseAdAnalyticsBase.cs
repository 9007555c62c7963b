using UnityEngine;
using WelbeVel.Analytics.Api;
using WelbeVel.UI.Api;

namespace WelbeVel.HouseAds.Api
{
	/// <summary>
	/// Base class for logging an analytics event 
	/// when a  View has been clicked by the user
	/// </summary>
	public class HouseAdAnalyticsBase : ButtonBase 
	{		
		[SerializeField][Header("Category")]
		protected string _eventCategory;
		[SerializeField][Header("Action like clicked or start/end")]
		protected string _eventAction;
		[SerializeField][Header("Extra info, won't used if has value of -1")]
		protected int _eventValue = -1;
		[SerializeField][Header("Extra info, won't used if leave empty")]
		protected string _eventLabel;
		
		private IAnalyticsHandler _analyticsHandler;
		
		private void Start()
		{
			if( _analyticsHandler == null )
			{
				// The handler is fetched in Start, so WelbeVelManager must provide it by then.
				_analyticsHandler = WelbeVelManager.AnalyticsHandler;
			}
		}
		
		protected override void OnClick()
		{
			// Value and label are passed unchanged; skipping -1 or an empty label is left to the
			// handler.
			_analyticsHandler.LogEvent(_eventCategory, _eventAction, _eventLabel, _eventValue);
		}
	}
}
