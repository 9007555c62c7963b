using UnityEngine;

public class ShowInterstitialAd : MonoBehaviour {

	public void ShowAd(){
	}

}
