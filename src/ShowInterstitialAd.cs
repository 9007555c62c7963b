/*
 * Button target that asks the mediation handler singleton to show an interstitial.
 */
using UnityEngine;

public class ShowInterstitialAd : MonoBehaviour {

	public void ShowAd(){
		CG_MediationHandler.Instance.ShowInterstitial();
	}

}
