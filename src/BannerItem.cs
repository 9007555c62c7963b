using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This script is used in the cross promotion banner gameobject
/// </summary>
public class BannerItem : MonoBehaviour
{

    public string GameURL;
    public Text NameField;
    public RawImage Face;
    public RawImage Icon;
    public Text MessageText;
    public Image InstallButtonImage;
    public Text InstallButtonText;
    /// <summary>
    /// Hidden in the Inspector, so it must be set from code.
    /// </summary>
    [HideInInspector]
    public string bundleID;
    /// <summary>
    /// Opens GameURL through the platform's URL handler, such as a store page.
    /// </summary>
    public void OnClicked()
    {
        Application.OpenURL(GameURL);
    }
}
