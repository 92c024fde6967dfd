using UnityEngine;

public enum WindowAnchor
{
    Left,
    Center,
    Right,
    Fill,
    LowerLeft
}

public enum WindowForceType
{
    Nothing,
    Normal,
    One,
    FrameBody	// 강제창이 떠 있어도 그린다
}
