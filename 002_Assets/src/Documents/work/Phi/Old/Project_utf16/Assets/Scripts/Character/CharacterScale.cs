/*
 * Turns a height in 0.01 cm units and a body shape into a character scale. GetScale maps the
 * height linearly between MinHeight and MaxHeight onto a vector between the min and max scales.
 * For thin or fat shapes it then narrows or widens x and z. The result is either set as a
 * GameObject's localScale or written as constant curves into an animation clip for the root bone,
 * and the breast bones get their own uniform factor.
 */
using UnityEngine;

// 키(0.01cm 단위)와 체형으로 캐릭터 크기를 정한다: 키는 전체 크기, 체형은 몸통 폭, 가슴 종류는 가슴 뼈 크기.
public class CharacterScale
{
	public enum SCALE_STATE
	{
		eThin,
		eNormal,
		eFat,
	}

	public static int MinHeight = 13000;
	public static int MaxHeight = 17000;

	const string ROOT_BONE = "Bip01";
	static readonly string[] BREAST_BONES = { "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 L Breast", "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 R Breast" };
	static readonly float[] BREAST_SCALE = { 1.0f, 0.85f, 1.2f };	// 0 보통, 1 작은 가슴, 2 큰 가슴

	ScaleData data = new ScaleData();

	public CharacterScale()
	{
		data.vMinAgeScale = new Vector3(0.8f, 0.8f, 0.8f);
		data.vMaxAgeScale = Vector3.one;
		data.vThinScale = new Vector3(0.9f, 1.0f, 0.9f);
		data.vFatScale = new Vector3(1.15f, 1.0f, 1.15f);
	}

	public Vector3 GetScale(int nHeight, SCALE_STATE eState)
	{
		// The height is clamped, so 12000 gives t=0 and a scale of 0.8; 15000 gives t=0.5 and 0.9
		// on each axis, which becomes x and z of 1.035 when fat.
		float t = Mathf.Clamp01((float)(nHeight - MinHeight) / (MaxHeight - MinHeight));
		Vector3 scale = Vector3.Lerp(data.vMinAgeScale, data.vMaxAgeScale, t);
		if (eState == SCALE_STATE.eThin)
			scale = Vector3.Scale(scale, data.vThinScale);
		else if (eState == SCALE_STATE.eFat)
			scale = Vector3.Scale(scale, data.vFatScale);
		return scale;
	}

	// 동작이 뼈 크기를 덮어쓰지 않도록 클립에 크기 커브를 넣는다.
	public void SetBoneScale(int nHeight, AnimationClip clip, SCALE_STATE eState, int nBreastType)
	{
		if (clip == null)
			return;

		Vector3 scale = GetScale(nHeight, eState);
		SetScaleCurve(clip, ROOT_BONE, scale);

		float fBreast = GetBreastScale(nBreastType);
		foreach (string bone in BREAST_BONES)
			SetScaleCurve(clip, bone, new Vector3(fBreast, fBreast, fBreast));
	}

	public static float GetBreastScale(int nBreastType)
	{
		// Out-of-range types are clamped: -1 uses 1.0 and 5 uses 1.2.
		return BREAST_SCALE[Mathf.Clamp(nBreastType, 0, BREAST_SCALE.Length - 1)];
	}

	public void SetGameObjectScale(int nHeight, GameObject go, SCALE_STATE eState)
	{
		if (go != null)
			go.transform.localScale = GetScale(nHeight, eState);
	}

	static void SetScaleCurve(AnimationClip clip, string path, Vector3 scale)
	{
		// Keys with the same value at 0 and at clip.length hold the scale constant for the whole
		// clip.
		clip.SetCurve(path, typeof(Transform), "localScale.x", new AnimationCurve(new Keyframe(0.0f, scale.x), new Keyframe(clip.length, scale.x)));
		clip.SetCurve(path, typeof(Transform), "localScale.y", new AnimationCurve(new Keyframe(0.0f, scale.y), new Keyframe(clip.length, scale.y)));
		clip.SetCurve(path, typeof(Transform), "localScale.z", new AnimationCurve(new Keyframe(0.0f, scale.z), new Keyframe(clip.length, scale.z)));
	}
}
