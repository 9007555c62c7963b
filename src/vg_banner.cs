/*
 * Shows a house banner fetched from a server: Start requests banner XML, then the image is
 * downloaded into the Image component and an impression is reported. A click reports itself, opens
 * the banner link and loads another banner. The advertising id from Awake is sent as deviceid with
 * every request; because it arrives by callback, an early request can carry an empty value.
 * closenow destroys the banner's GameObject after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;

public class vg_banner : MonoBehaviour {

	public Material tempmat;

	private string blink;
	private string spotid;
	private string adid;
	private Texture2D bannerimg;
	public Image instImage;

	string UniqueIdentifier;

	void Awake(){
		Application.RequestAdvertisingIdentifierAsync(
			delegate(string advertisingId, bool trackingEnabled, string error)
			{
				Debug.Log("advertisingId "+advertisingId+" "+trackingEnabled+" "+error);

				// The id is kept when tracking is enabled or any id was returned; otherwise
				// UniqueIdentifier stays null.
				if(trackingEnabled || !string.IsNullOrEmpty(advertisingId))
				{
					UniqueIdentifier = advertisingId;
				}
			}
		);
	}
	
	void Start(){
		StartCoroutine (loadbanner (0));
	}
	
	bool isAppInstalled(string bundleID)
	{
		return false;
	}

	void OnClick()
	{
		print ("click");
		clicked();
	}

	public void clicked(){
		StartCoroutine (makeclick ());
	}

	public void closenow(){
		StartCoroutine(removenowdelay());
	}
	 
	IEnumerator removenowdelay(){
		yield return new WaitForSeconds(0.05f);
		Destroy(this.gameObject);
	}

	IEnumerator makeclick(){
		WWW www = new WWW(vg_interstitial.houseadslinkbanner+"/loadbannerrec.php?clicked=1&spotid="+spotid+"&adid="+adid+"&bid="+vg_interstitial.GBundleId+"&deviceid="+UniqueIdentifier);
		yield return www;

		// The link opens only after the click report request has finished.
		Application.OpenURL(blink);

		StartCoroutine (loadbanner (1));
	}

	IEnumerator impressionok(){
		WWW www = new WWW(vg_interstitial.houseadslinkbanner+"/loadbannerrec.php?impressieok=1&spotid="+spotid+"&adid="+adid+"&bid="+vg_interstitial.GBundleId+"&deviceid="+UniqueIdentifier);
		yield return www;
	}

	public IEnumerator loadbanner(int start = 0){
		Debug.Log ("Load banner for " + vg_interstitial.GBundleId);
		WWW www = new WWW (vg_interstitial.houseadslinkbanner + "/loadbannerrec.php?load=" + start + "&bid=" + vg_interstitial.GBundleId+ "&deviceid="+UniqueIdentifier);
		yield return www;
		// An empty response ends the coroutine and keeps whatever banner is already shown.
		if (string.IsNullOrEmpty(www.text)) yield break;

		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml (www.text);

		XmlNodeList bannerinfo = doc.SelectNodes ("banner");
		Debug.Log("Install check "+bannerinfo[0].SelectSingleNode("packed").InnerText);
		// A packed value of zero leaves the current banner and ids unchanged.
		if (bannerinfo[0].SelectSingleNode("packed").InnerText=="zero"){
			//nothing
		}
		else {
			// When isAppInstalled is true, the next index start+1 is requested after one second
			// instead.
			if (isAppInstalled(bannerinfo[0].SelectSingleNode("packed").InnerText)){
				yield return new WaitForSeconds(1f);
				StartCoroutine(loadbanner(start+1));
			}
			else{
				WWW wwwimg = new WWW(bannerinfo [0].SelectSingleNode ("image").InnerText);
				Texture2D oldimg = bannerimg;
				// The 300x250 size is only a starting size, since LoadImageIntoTexture resizes the
				// texture to the downloaded image.
				bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
				yield return wwwimg;

				wwwimg.LoadImageIntoTexture(bannerimg);
				Sprite imagespr = Sprite.Create(bannerimg, new Rect(0, 0, bannerimg.width, bannerimg.height), new Vector2(0.5f, 0.5f));
				// The previous banner's sprite and texture are released as the new one replaces them.
				if (instImage.sprite != null && instImage.sprite.texture == oldimg) { Destroy(instImage.sprite); Destroy(oldimg); }
				instImage.sprite = imagespr;
				
				// These ids and the link are reused by the impression report below and by later
				// click reports.
				spotid = bannerinfo [0].SelectSingleNode ("spotid").InnerText;
				adid = bannerinfo [0].SelectSingleNode ("adid").InnerText;
				blink = bannerinfo [0].SelectSingleNode ("link").InnerText;

				StartCoroutine(impressionok());
			}
		}
	}
}
