using UnityEngine;

public class KakaoSplash : MonoBehaviour {
	public KakaoSplash() {
	}
}
