using UnityEngine;

// AnimationController 가 요구하는(RequireComponent) 캐릭터 컨트롤러 자리. 이동은 EntityPlayer 가 한다.
public class PMO_CharacterController : MonoBehaviour
{
}
