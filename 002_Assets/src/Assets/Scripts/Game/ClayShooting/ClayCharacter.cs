using UnityEngine;

// 클레이 사격 화면의 딸: 쏜 쪽으로 쏘는 동작
public class ClayCharacter : MonoBehaviour
{
	public tk2dSpriteAnimator animator;

	public void PlayLeftShoot()
	{
		animator.Play("ShootLeft");
	}

	public void PlayRightShoot()
	{
		animator.Play("ShootRight");
	}
}
