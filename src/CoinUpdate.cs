/*
 * Shows the saved coin total and animates gains and losses with a floating label. The new amount
 * is written to PlayerPrefs at once, while the visible total is only refreshed when the label
 * animation finishes. At that point HideAnimTxt also plays the reward particles and the reveal
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUpdate : MonoBehaviour
{
    public int coin;
    public GameObject pos, pos1;
    public Text coinTxt, animTxt;
    public ParticleSystem rewP;
    SettingsManager settingsMngr;

    // Start is called before the first frame update
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // With false the amount is ignored; this call only shows the stored total.
        UpdateCoin(99, false);
    }


    public void UpdateCoin(int n, bool bl)
    {
        if (bl)
        {
            animTxt.text = "+" + n;
            animTxt.gameObject.SetActive(true);
            animTxt.gameObject.SetScale(3);
            // HideAnimTxt is called by name when the scale ends, so renaming it breaks the counter
            // refresh.
            animTxt.gameObject.scaleTo(1, 1, 1, 1, gameObject, "HideAnimTxt");
            animTxt.gameObject.moveTo(pos1, pos, 1);
            // A missing key defaults to 0, so the first gain begins from zero.
            coin = PlayerPrefs.GetInt("CoinCount", 0);
            coin += n;
            PlayerPrefs.SetInt("CoinCount", coin);
        }
        else
        {
            coin = PlayerPrefs.GetInt("CoinCount");
            coinTxt.text = coin.ToString();
        }
    }

    /// <summary>
    /// Gains and losses both end here, so a loss also plays the reveal sound and particles.
    /// </summary>
    void HideAnimTxt()
    {
        animTxt.gameObject.SetActive(false);
        coin = PlayerPrefs.GetInt("CoinCount");
        coinTxt.text = coin.ToString();
        PlayRevealSnd();
    }
    public void RemoveCoin(int n)
    {
        animTxt.text = "-" + n;
        animTxt.gameObject.SetActive(true);
        // The loss runs opposite to a gain: the label starts small, grows to scale 3 and moves
        // from pos to pos1.
        animTxt.gameObject.SetScale(0.5f);
        animTxt.gameObject.scaleTo(3, 3, 3, 1, gameObject, "HideAnimTxt");
        animTxt.gameObject.moveTo(pos, pos1, 1);
        coin = PlayerPrefs.GetInt("CoinCount", 0);
        // No lower bound is applied, so removing 50 from 30 stores -20.
        coin -= n;
        PlayerPrefs.SetInt("CoinCount", coin);
    }
    void PlayRevealSnd()
    {
        rewP.Play();
        settingsMngr.RevealSnd();
    }
}
