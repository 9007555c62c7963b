/*
 * Public contract wrapping a Unity Text: exposes the component, sets its text and raises string
 * change events.
 */
namespace WelbeVel.UI.Api
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public interface IText
    {
        event Action<string> OnValueChangedEvent;
        Text TextComponent { get; }
        void SetText(string text);
    }
}
