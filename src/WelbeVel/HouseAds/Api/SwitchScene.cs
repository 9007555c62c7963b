/*
 * Loads scenes through the loading-screen handler from WelbeVelManager, which Check fetches lazily
 * at the start of each public method, so the manager must provide it by the first call. The ad
 * variant passes true only while the GAME_NOADS preference is 0 or unset.
 */
using UnityEngine;
using WelbeVel.LoadingScreen.Api;

namespace WelbeVel.HouseAds.Api
{
	public class SwitchScene : MonoBehaviour 
	{
		private ILoadingScreenHandler _loadingScreenHandler;
		
		public void LoadLevel(string levelName) 
		{
			Check();
			
			_loadingScreenHandler.LoadSceneWithoutLoadingScreen(levelName);
		}

		public void LoadLevelWithLoadingScreen(string levelName)
		{
			Check();

			_loadingScreenHandler.LoadSceneAndShowLoadingScreen(levelName, false);
		}
		
		public void LoadLevelWithLoadingScreenAndAd(string levelName)
		{
			Check();

			if( PlayerPrefs.GetInt("GAME_NOADS", 0) == 0 )
			{
				_loadingScreenHandler.LoadSceneAndShowLoadingScreen(levelName, true);
			}
			else
			{
				_loadingScreenHandler.LoadSceneAndShowLoadingScreen(levelName, false);
			}
		}

		private void Check()
		{
			if(_loadingScreenHandler == null)
			{
				_loadingScreenHandler = WelbeVelManager.LoadingScreenHandler;
			}
		}
	}
}
