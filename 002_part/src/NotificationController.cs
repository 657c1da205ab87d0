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
