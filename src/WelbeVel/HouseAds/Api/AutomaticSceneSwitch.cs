using UnityEngine;
using System.Collections;

namespace WelbeVel.HouseAds.Api
{
	/// <summary>
	/// Ensures a SwitchScene is on this object so GetSwitchScene can find it.
	/// </summary>
	[RequireComponent(typeof(SwitchScene))]
	public class AutomaticSceneSwitch : MonoBehaviour 
	{		
		private SwitchScene _switchScene;

		[SerializeField]
		private float _waitTime = 1f;
		[SerializeField] 
		private string _levelToLoad = "Home";

		// Start is called once in the lifetime of the script on the frame when the script is enabled.
		private IEnumerator Start()
		{
			// Uses scaled time, so the wait never ends while Time.timeScale is 0.
			yield return new WaitForSeconds(_waitTime);

			GetSwitchScene();
			
			if( _switchScene != null )
			{
				_switchScene.LoadLevel(_levelToLoad);
			}
		}

		// Reset to default values.
		private void Reset()
		{
			GetSwitchScene();
		}

		private void GetSwitchScene()
		{
			if( _switchScene == null )
			{
				_switchScene = GetComponent<SwitchScene>();
			}
		}
	}
}
