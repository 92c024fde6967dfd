using UnityEngine;

public enum WindowAnchor
{
    Left,
    Center,
    Right,
    Fill
}

public enum WindowForceType
{
    Nothing,
    Normal,
    One
}
