using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI.Api
{
    /// <summary>
    /// Base of a clickable view: a click on the Button of this object calls OnClick. Wired in
    /// Awake, because subclasses may declare their own Start.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class ButtonBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        protected abstract void OnClick();
    }
}
