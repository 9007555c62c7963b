/*
 * Shows which levels of the mode named by levelMode are open, using a PlayerPrefs string stored
 * under that key, by showing either a lock or a button for each level. Start gathers the lock and
 * button children, seeds the string on first run and calls Dolock. LevelEndCheck and UnLockLevel
 * pass a count to CommonManager.UpdateLevels and refresh the view 0.3 seconds later. startLevel
 * stores the chosen level in CommonManager.curTargetLevel, hides this panel and raises InitLevel.
 */
using UnityEngine;
using UnityEngine.Events;

public class TargetManager : MonoBehaviour {
    public string levelMode;
    public string levelStr;
    public GameObject lockP;
    public GameObject btnP;
    public GameObject moreBtn;
    public GameObject[] locks;
    public GameObject[] btns;
    public GameObject[] texts;

    public bool[] lockBools;
    public bool IsTestMode = false;
    public UnityEvent InitLevel;
	// Use this for initialization
	void Start () {
        locks = new GameObject[lockP.transform.childCount];
        ExtensionMethods.getObjectsFromGroup(locks, lockP);
        btns = new GameObject[btnP.transform.childCount];
        ExtensionMethods.getObjectsFromGroup(btns, btnP);


        if (IsTestMode)
        {
            PlayerPrefs.SetString(levelMode, "111111");
        }

        // A separate int key, levelMode followed by 1, records that the string has been seeded.
        if (PlayerPrefs.GetInt(levelMode + 1, 0) == 0) //checks if first time
        {
            PlayerPrefs.SetInt(levelMode + 1, 1);
            PlayerPrefs.SetString(levelMode, "10000");
        }

        print("befor " + PlayerPrefs.GetString(levelMode));
        if (PlayerPrefs.GetString(levelMode).Length == 5)
        {
            CommonManager.AddLevels(levelMode ,1);
        }

        levelStr = PlayerPrefs.GetString(levelMode);
        // One flag per character of the stored string; Dolock uses the same index into locks and
        // btns, so each needs at least that many children.
        lockBools = new bool[levelStr.Length];
        Dolock();

        if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
        {
            UnLockLevel(5);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void HidePop()
    {
        ExtensionMethods.VisibleObj(gameObject, false);
    }

    public void Dolock()
    {
        ExtensionMethods.CheckLevels(lockBools, levelMode);
        for(int i = 0; i < lockBools.Length; i++)
        {
            if (lockBools[i])
            {
                locks[i].SetActive(false);
                btns[i].SetActive(true);
            }
            else
            {
                locks[i].SetActive(true);
                btns[i].SetActive(false);
            }
        }
    }

    public void LevelEndCheck()
    {
        int checkCount = 0;
        for (int i = 0; i < lockBools.Length; i++)
        {
            if(lockBools[i] == true) //counts opened Lvl
            {
                checkCount++;
            }
        }

        // checkCount is the number of open levels; for example, 2 open out of 6 passes 2, and with
        // all open nothing is updated.
        if(checkCount < lockBools.Length) //Cannot open more than max
        {
            CommonManager.UpdateLevels(levelMode, checkCount);
        }
        Invoke("Dolock", 0.3F);
    }

    public void startLevel(int n)
    {
        CommonManager.curTargetLevel = n;
        HidePop();
        InitLevel.Invoke();
    }

    public void UnLockLevel(int cc)
    {
        CommonManager.UpdateLevels(levelMode, cc);
        Invoke("Dolock", 0.3F);
    }
}
