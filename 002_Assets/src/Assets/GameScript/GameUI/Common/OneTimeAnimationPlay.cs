using UnityEngine;

// 캐릭터가 한 번짜리 동작을 하는 동안 붙어 있는 표시 (있으면 방 이동 입력을 받지 않는다)
public class OneTimeAnimationPlay : MonoBehaviour
{
}
