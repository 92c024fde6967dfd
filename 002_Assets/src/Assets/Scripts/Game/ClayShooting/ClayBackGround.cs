using UnityEngine;

// 클레이 사격 배경: 판마다 배경 그림 중 하나
public class ClayBackGround : MonoBehaviour
{
	public UITexture uiBackground;
	public Texture[] textures;

	public void SetRandTex()
	{
		if (uiBackground != null && textures != null && textures.Length > 0)
			uiBackground.mainTexture = textures[Random.Range(0, textures.Length)];
	}
}
