using UnityEngine;

// 스케줄 미니게임에서 누르면 얻는 것 하나: index 는 GOLD(0)/SPIRIT(1)/BOX1(2)/BOX2(3), count 는 개수
public class ScheduleMiniGame : MonoBehaviour
{
	public int index;
	/// <summary>
	/// Defaults to one item per press unless set on the component.
	/// </summary>
	public int count = 1;
}
