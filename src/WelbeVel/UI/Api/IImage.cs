/*
 * Internal contract wrapping a Unity Image, with a sprite setter and a string change event.
 */
namespace WelbeVel.UI.Api
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    interface IImage
    {
        event Action<string> OnValueChangedEvent;
        Image ImageComponent { get; }
        void SetSprite(Sprite sprite);
    }
}
