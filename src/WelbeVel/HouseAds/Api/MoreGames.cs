/*
 * Button that opens the store search link held in MarketURL through Application.OpenURL when
 * clicked.
 */
using UnityEngine;
using WelbeVel.UI.Api;

namespace WelbeVel.HouseAds.Api
{
	public class MoreGames : ButtonBase 
	{
		private const string URL = "https://play.google.com/store/apps/developer?id=Sample+Studio";
		private const string MarketURL = "market://search?q=pub:Sample+Studio";
		
		protected override void OnClick() 
		{
			Application.OpenURL(MarketURL);
		}
	}
}
