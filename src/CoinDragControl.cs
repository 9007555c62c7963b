/*
 * Animates a collected coin flying to the coin counter. When the move ends, it adds the reward for
 * the current target level to the saved total, updates the label and raises updateTarget; the coin
 * then returns to its start position, hidden and draggable again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinDragControl : MonoBehaviour
{
    /// <summary>
    /// Indexed by CommonManager.curTargetLevel, which therefore must be between 0 and 5; level 2,
    /// for example, pays 100.
    /// </summary>
    int[] coinPerCustomer = { 50, 50, 100, 150, 200, 250 };
    public GameObject endPos;
    public int coinValue;
    public Text coinTxt;

    Vector3 pos;

    public UnityEvent updateTarget;

    // Start is called before the first frame update
    void Start()
    {
        pos = gameObject.GetPosition();
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void AnimCoin()
    {
        pos = gameObject.transform.position;
        gameObject.EnableDrag(false);
        // The string passed here is the method called when the move ends, so it must keep matching
        // CoinUpdate's name.
        gameObject.moveTo(gameObject, endPos, 0.6f, gameObject, "CoinUpdate");
    }

    void CoinUpdate()
    {
        UpdateCoin(coinValue, false);
        gameObject.SetPosition(pos);
        gameObject.SetActive(false);
        gameObject.EnableDrag(true);
        
    }
    public void UpdateCoin(int n, bool bl)
    {
        if (bl)
        {
            
        }
        else
        {
            // The total is read again from PlayerPrefs, so other scripts that change CoinCount are
            // included before the reward is added.
            coinValue = PlayerPrefs.GetInt("CoinCount");
            print(CommonManager.curTargetLevel);
            coinValue += coinPerCustomer[CommonManager.curTargetLevel];
            PlayerPrefs.SetInt("CoinCount", coinValue);
            coinTxt.text = coinValue.ToString();
            updateTarget.Invoke();
        }
    }
    void HideAnimTxt()
    {
    }
}
