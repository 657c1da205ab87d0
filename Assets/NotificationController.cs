using UnityEngine;
using System;

public enum NotificationType
{
    Normal,
    Pulse
}


/// <summary>
/// Serializable, so Unity saves and shows name and sprite pairs in the inspector.
/// </summary>
[Serializable]
public struct NamedImage
{
    public string name;
    public Sprite image;
}

/// <summary>
/// The prompt over something the player can use: key names the input shown. It shows while the
/// player is inside its sphere; Show and Hide follow the player; Deactivate hides it when the
/// player leaves; Disable turns it off for good, until Enable.
/// </summary>
public class NotificationController : MonoBehaviour
{
    public string key = "Interact";
    public NotificationType type = NotificationType.Normal;
    public bool disabled;

    public void Show()
    {
        Show(false);
    }

    public void Show(bool pulse)
    {
        if (disabled) return;
        type = pulse ? NotificationType.Pulse : NotificationType.Normal;
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
    }

    public void Deactivate()
    {
        SetVisible(false);
    }

    public void Disable()
    {
        disabled = true;
        SetVisible(false);
    }

    public void Enable()
    {
        disabled = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<PC>() != null) Show();
    }

    void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<PC>() != null) Hide();
    }

    void SetVisible(bool show)
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(show);
    }
}
