/*
 * Holds one delegate; setting another replaces it, and clicks do nothing while none is set.
 */
using UnityEngine;

// 눌리면 등록된 함수를 부르는 버튼
public class UIButtonDelegate : MonoBehaviour
{
	UIEventListener.VoidDelegate onInput;

	public void SetInputDelegate(UIEventListener.VoidDelegate del)
	{
		onInput = del;
	}

	void OnClick()
	{
		if (onInput != null)
			onInput(gameObject);
	}
}
