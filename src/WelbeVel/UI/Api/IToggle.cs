/*
 * Public contract exposing a Unity Toggle and a bool change event.
 */
namespace WelbeVel.UI.Api
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public interface IToggle
    {
        event Action<bool> OnValueChangedEvent;
        Toggle ToggleComponent { get; }
    }
}
