using UnityEngine;
using ProtoBuf;
using HighScore.Models;
using P31RestKit;


public class UIRanking : UIWindow
{
}
