using UnityEngine;
using P31RestKit;


public class UISubMenu : UIWindow
{
}
