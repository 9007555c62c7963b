/*
 * Pops the optional title in 0.3 s after the scene starts, then keeps bobbing it around its
 * starting height.
 */
using UnityEngine;

public class HomeManager : MonoBehaviour
{
    SettingsManager settingMngr;
    public GameObject Title;
    float posY;

    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        // Title may be left unassigned, so each use checks it.
        if (Title != null)
        {
            Title.SetScale(0f);
        }
        Invoke("AnimateIntro", 0.3f);
        if (Title != null)
        {
            posY = Title.GetPosition().y;
        }
    }

    void AnimateIntro()
    {
        if (Title != null)
        {
            Title.popUp(0f, 1f, 1f, false, false);
        }
    }

    void Update()
    {
        if (Title != null)
        {
            // The offset is 0.5·sin(2t), a swing of 0.5 units about posY with a period of about
            // 3.14 s.
            Title.SetPosition(Title.GetPosition().x, posY + 0.5f * Mathf.Sin(2f * Time.time), Title.GetPosition().z);
        }
    }
}
