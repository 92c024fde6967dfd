using UnityEngine;
using ProtoBuf;
using P31RestKit;


public class UITownNpc : UIWindow
{
}
