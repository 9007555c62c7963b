using UnityEngine;

/// <summary>
/// Level panel. Each time it is enabled it rebuilds the lock and button state from CommonManager
/// progress and the saved "Grade".
/// </summary>
public class churiosLP : MonoBehaviour
{
    public GameObject locksP, BtnsP, levelPopUp, churiosManager;
    public GameObject[] locks,btns;
    public bool[] Islocked;
    public bool[] IsPreviousLevComp;
    public int[] LevelTargert;
    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs returns 0 for a key never written, so this branch runs only on first launch
        // and seeds Grade to 1.
        if (PlayerPrefs.GetInt("callOnce")==0)
        {
            PlayerPrefs.SetInt("callOnce", 1);
            PlayerPrefs.SetInt("Grade",1);
        }


    }
    private void OnEnable()
    {
        print("curLevelPpanel-------->"+CommonManager.currentLevel);
        print("PreviouSlEvel------>>"+CommonManager.IsLevelCompleted[0]);
        print("curLevelTarget-------->"+CommonManager.curTargetLevel);
        checkLocks();

    }
    void checkLocks()
    {
        print("QQQQQQQQQQQQQQQQQQQQQQQQ---------" + PlayerPrefs.GetInt("Grade"));
        print("levelcompleted  :" + PlayerPrefs.GetInt("Grade"));
        // Locks and buttons are paired by child index. BtnsP needs at least as many children as
        // locksP, and IsLevelCompleted at least that many entries.
        int tot = locksP.transform.childCount;
        int levelTot = BtnsP.transform.childCount;    //for change the level buttonsss
        btns = new GameObject[levelTot];
        locks = new GameObject[tot];
        Islocked = new bool[tot];
        IsPreviousLevComp = new bool[tot];

        for (int i = 0; i < tot; i++)
        {
            Islocked[i] = true;
            locks[i] = locksP.transform.GetChild(i).gameObject;
            btns[i]= BtnsP.transform.GetChild(i).gameObject;
            // Every index below currentLevel is unlocked; for example, currentLevel 2 opens levels
            // 0 and 1.
            if (i<CommonManager.currentLevel)
            {
                Islocked[i] = false;
                locks[i].SetActive(false);
                btns[i].EnableDrag(true);
            }
            if (CommonManager.IsLevelCompleted[i])
            {
                IsPreviousLevComp[i] = true;
            }
            
        }
        // Grade unlocks the first Grade levels as well, so whichever of the two values is larger
        // decides. scoreCard keeps Grade within the level count.
        for (int i = 0; i < PlayerPrefs.GetInt("Grade"); i++)
        {
            Islocked[i] = false;
            locks[i].SetActive(false);
            btns[i].EnableDrag(true);
        }
    }

    /// <summary>
    /// s indexes LevelTargert. The target and the 1-based level are set before the manager is
    /// shown so it can read them.
    /// </summary>
    public void LevelSelectBtns(int s)
    {
        CommonManager.currentLevel = s + 1;
        CommonManager.curTarget = LevelTargert[s];
        print("curTarget----------->>" + CommonManager.curTarget);
        levelPopUp.popUp(1, 0, 1, false, false);
        levelPopUp.SetActive(false);
        churiosManager.SetActive(true);
    }
}
