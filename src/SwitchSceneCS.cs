/*
 * Plays the button-click sound from a SettingsManager on the same GameObject, then either reloads
 * the active scene immediately or loads a named scene after a 0.3-second delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchSceneCS : MonoBehaviour
{
    SettingsManager settingMngr;

    string levelName;

    void Start()
    {
        settingMngr = GetComponent<SettingsManager>();
    }

    public void LoadCurrentScene()
    {
        settingMngr.BtnClickSnd();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void LoadLevel(string str)
    {
        settingMngr.BtnClickSnd();

        levelName = str;

        Invoke("LoadScene", 0.3f);
    }

    void LoadScene()
    {
        SceneManager.LoadScene(levelName);
    }
}
