/*
 * Plays a click sound and, 0.3 s later, loads the scene named at the given levelNames index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public GameObject[] BtnImg;
    public string[] levelNames;
    int LvlNo;
    SettingsManager settingsMngr;

    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    public void LoadLevel(int n)
    {
        settingsMngr.BtnClickSnd();
        // A second press within the delay overwrites LvlNo, so both delayed calls load the later
        // choice.
        LvlNo = n;
        Invoke("levelLoadOnDelay", 0.3f);
    }

    void levelLoadOnDelay()
    {
        SceneManager.LoadScene(levelNames[LvlNo]);
    }
}
