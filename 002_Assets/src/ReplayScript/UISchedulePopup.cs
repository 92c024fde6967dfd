/*
 * Window type that holds one shared colour and nothing else.
 */
using UnityEngine;


public class UISchedulePopup : UIWindow
{
    /// <summary>
    /// Dividing by 255f converts 0–255 channels to Unity's 0–1 range, so 241 gives about 0.945;
    /// alpha defaults to 1.
    /// </summary>
    public static Color decreaseColor = new Color(241 / 255f, 101 / 255f, 34 / 255f);
}
