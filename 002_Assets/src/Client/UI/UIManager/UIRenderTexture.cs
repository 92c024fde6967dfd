/*
 * Renders characters into textures with a disabled off-screen camera that draws only when told to.
 * An instance is used by calling Init, assigning a target with RenderTexture, then calling
 * CameraRender(dwID). That call creates the cube or the player clone the first time, aims at the
 * clone's head bone and renders. HeadShot and OneShot create a temporary instance, render one
 * frame into a new texture sized by the screen's aspect ratio, and destroy the camera immediately.
 * The animation helpers play idle on a clone once its first animation nears its end, and this
 * state is kept in UICharacterMgr statics.
 */
using System;
using UnityEngine;

public class UIRenderTexture : IDisposable
{
	public Camera renderCamera;

	public GameObject playerCloneGO;

	public GameObject cubeGO;

	/// <summary>
	/// Head transforms are looked up once per clone through the "Bip01 Head" bone and then reused.
	/// </summary>
	private Transform mCuveFaceTrans;

	private Transform mPlayerFaceTrans;

	/// <summary>
	/// The offset is added to both the camera position and the look target, so it shifts the view
	/// without changing its angle.
	/// </summary>
	private Vector3 mOffset = Vector3.zero;

	public void Init()
	{
		GameObject gameObject = new GameObject("BustCamera");
		gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		this.renderCamera = gameObject.AddComponent<Camera>();
		// The 1.5 far plane keeps only nearby objects in view, and the transparent background
		// leaves empty areas at alpha 0. The camera stays disabled, so it draws only on an
		// explicit Render call.
		this.renderCamera.camera.nearClipPlane = 0.01f;
		this.renderCamera.camera.farClipPlane = 1.5f;
		this.renderCamera.camera.fieldOfView = 30f;
		this.renderCamera.camera.clearFlags = CameraClearFlags.SolidColor;
		this.renderCamera.camera.depth = -1.1f;
		this.renderCamera.camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
		this.renderCamera.camera.enabled = false;
	}

	public void InitCameraTransform()
	{
		if (this.renderCamera != null)
		{
			this.renderCamera.transform.position = Vector3.zero;
			this.renderCamera.transform.eulerAngles = Vector3.zero;
			this.renderCamera.transform.LookAt(Vector3.zero);
			if (this.renderCamera.camera != null)
			{
				this.renderCamera.camera.Render();
			}
		}
	}

	/// <summary>
	/// Init must run first; otherwise renderCamera is null.
	/// </summary>
	public void RenderTexture(RenderTexture renderTexture)
	{
		this.renderCamera.camera.targetTexture = renderTexture;
	}

	public void SetCameraPosition(Vector3 position, Vector3 lookat)
	{
		if (this.renderCamera != null)
		{
			this.renderCamera.transform.position = position;
			this.renderCamera.transform.LookAt(lookat);
		}
	}

	public void DestroyCamera()
	{
		if (this.renderCamera != null)
		{
			UnityEngine.Object.Destroy(this.renderCamera.gameObject);
		}
	}

	/// <summary>
	/// Dispose only clears morphs. The camera and the clones are removed through DestroyCamera and
	/// DestoryEntityClone.
	/// </summary>
	public void Dispose()
	{
		this.ClearEntityMorph();
	}

	public static Texture HeadShot()
	{
		// Width follows the aspect ratio: at 1920x1080, 256 × 1.777… = 455.1, which truncates to
		// 455; the height is always 256.
		float num = (float)Screen.width / (float)Screen.height;
		Texture texture = new RenderTexture((int)(256f * num), 256, 32, RenderTextureFormat.ARGB4444);
		GameObject gameObject = UICharacterMgr.CreatePlayerGO();
		if (gameObject)
		{
			Transform transform = TR_SysCoreManagedFX.FindTransform(gameObject, "Bip01 Head");
			if (transform != null)
			{
				// The camera goes 0.55 ahead of the head along the root's forward axis and 0.09
				// along its negative right axis, then takes fixed Euler angles instead of a
				// LookAt.
				Vector3 position = transform.position + transform.root.forward * 0.55f + transform.root.right * -0.09f;
				UIRenderTexture uIRenderTexture = new UIRenderTexture();
				uIRenderTexture.Init();
				uIRenderTexture.renderCamera.transform.position = position;
				uIRenderTexture.renderCamera.transform.eulerAngles = new Vector3(353.4f, 170f, 0f);
				uIRenderTexture.renderCamera.camera.targetTexture = (texture as RenderTexture);
				uIRenderTexture.renderCamera.camera.Render();
				// The target is cleared before the camera is destroyed, and the returned texture
				// keeps the rendered frame.
				uIRenderTexture.renderCamera.camera.targetTexture = null;
				UnityEngine.Object.DestroyImmediate(uIRenderTexture.renderCamera.gameObject);
			}
			// The temporary player clone is destroyed either way. If the head bone is missing, the
			// texture is returned without having been rendered.
			UnityEngine.Object.Destroy(gameObject);
		}
		return texture;
	}

	public static Texture HeadShot(GameObject character)
	{
		float num = (float)Screen.width / (float)Screen.height;
		Texture texture = new RenderTexture((int)(256f * num), 256, 32, RenderTextureFormat.ARGB4444);
		// This overload changes the shaders on the caller's character and leaves the character in
		// place.
		if (character)
		{
			SkinnedMeshRenderer[] componentsInChildren = character.GetComponentsInChildren<SkinnedMeshRenderer>();
			UICharacterMgr.ChangeShader(componentsInChildren);
			Transform transform = TR_SysCoreManagedFX.FindTransform(character, "Bip01 Head");
			if (transform != null)
			{
				Vector3 position = transform.position + transform.root.forward * 0.55f + transform.root.right * -0.09f;
				UIRenderTexture uIRenderTexture = new UIRenderTexture();
				uIRenderTexture.Init();
				uIRenderTexture.renderCamera.transform.position = position;
				uIRenderTexture.renderCamera.transform.eulerAngles = new Vector3(353.4f, 170f, 0f);
				uIRenderTexture.renderCamera.camera.targetTexture = (texture as RenderTexture);
				uIRenderTexture.renderCamera.camera.Render();
				uIRenderTexture.renderCamera.camera.targetTexture = null;
				UnityEngine.Object.DestroyImmediate(uIRenderTexture.renderCamera.gameObject);
			}
		}
		return texture;
	}

	public static Texture OneShot(Vector3 position, Vector3 lookat)
	{
		float num = (float)Screen.width / (float)Screen.height;
		// OneShot uses ARGBHalf, while both HeadShot overloads use ARGB4444.
		Texture texture = new RenderTexture((int)(256f * num), 256, 32, RenderTextureFormat.ARGBHalf);
		UIRenderTexture uIRenderTexture = new UIRenderTexture();
		uIRenderTexture.Init();
		uIRenderTexture.SetCameraPosition(position, lookat);
		uIRenderTexture.renderCamera.camera.targetTexture = (texture as RenderTexture);
		uIRenderTexture.renderCamera.camera.Render();
		uIRenderTexture.renderCamera.camera.targetTexture = null;
		UnityEngine.Object.DestroyImmediate(uIRenderTexture.renderCamera.gameObject);
		return texture;
	}

	public void CameraRender()
	{
		this.renderCamera.camera.Render();
	}

	public bool CameraRender(int dwID)
	{
		// dwID 10000 selects the cube and 0 selects the player clone; any other value returns
		// false without rendering.
		if (dwID == 10000)
		{
			if (!this.cubeGO)
			{
				this.cubeGO = UICharacterMgr.CreateCuveGO();
				if (this.cubeGO == null)
				{
					return false;
				}
			}
			if (this.mCuveFaceTrans == null)
			{
				this.mCuveFaceTrans = TR_SysCoreManagedFX.FindTransform(this.cubeGO, "Bip01 Head");
			}
			this.CameraRender(this.cubeGO, this.mCuveFaceTrans, false);
			return true;
		}
		if (dwID == 0)
		{
			if (!this.playerCloneGO)
			{
				this.playerCloneGO = UICharacterMgr.CreatePlayerGO();
				if (this.playerCloneGO == null)
				{
					return false;
				}
			}
			if (this.mPlayerFaceTrans == null)
			{
				this.mPlayerFaceTrans = TR_SysCoreManagedFX.FindTransform(this.playerCloneGO, "Bip01 Head");
			}
			this.CameraRender(this.playerCloneGO, this.mPlayerFaceTrans, true);
			return true;
		}
		return false;
	}

	public void SetCamraOffset(Vector3 offset)
	{
		this.mOffset = offset;
	}

	private void CameraRender(GameObject go, Transform at, bool bPlayer)
	{
		if (this.renderCamera != null)
		{
			// The camera sits one unit in front of the head along the model's forward axis, plus
			// mOffset, and looks at the offset head.
			this.renderCamera.transform.position = at.position + go.transform.forward + this.mOffset;
			this.renderCamera.transform.LookAt(at.position + this.mOffset);
			this.renderCamera.camera.Render();
		}
	}

	public void ClearEntityMorph()
	{
		if (this.playerCloneGO != null)
		{
			LoadMorphBundle component = this.playerCloneGO.GetComponent<LoadMorphBundle>();
			if (component != null)
			{
				component.ClearMorph();
			}
		}
		if (this.cubeGO != null)
		{
			LoadMorphBundle component2 = this.cubeGO.GetComponent<LoadMorphBundle>();
			if (component2 != null)
			{
				component2.ClearMorph();
			}
		}
	}

	/// <summary>
	/// Only the player clone is removed. After Unity completes the destroy, the implicit bool
	/// checks in CameraRender, PlayAnimation and PlayMorph treat it as missing and create a new
	/// one.
	/// </summary>
	public void DestoryEntityClone()
	{
		if (this.playerCloneGO != null)
		{
			this.ClearEntityMorph();
			UnityEngine.Object.Destroy(this.playerCloneGO);
		}
	}

	public void UpdateRenderTexture(int talker)
	{
		// Cube branch: it acts only while bCuveFirstPlay is true. With no current animation name,
		// it stores "Nact_Cuve_Basic" and plays idle at once. With a name whose clip is missing,
		// it falls back to that same name before checking its playback time.
		if (talker == 10000)
		{
			if (UICharacterMgr.bCuveFirstPlay)
			{
				if (this.cubeGO != null)
				{
					if (string.IsNullOrEmpty(UICharacterMgr.szCurCuveAnimation))
					{
						UICharacterMgr.szCurCuveAnimation = "Nact_Cuve_Basic";
						UICharacterMgr.bCuveFirstPlay = false;
						UICharacterMgr.PlayAnimation(this.cubeGO, UICharacterMgr.szCubeIdleAnimation, talker);
					}
					else
					{
						AnimationClip animationClip = this.cubeGO.animation.GetClip(UICharacterMgr.szCurCuveAnimation);
						if (animationClip == null)
						{
							UICharacterMgr.szCurCuveAnimation = "Nact_Cuve_Basic";
						}
						// Idle starts once the clip is within 0.1 s of its end; for a 2.0 s clip,
						// that is when time reaches 1.9.
						if (this.cubeGO.animation[UICharacterMgr.szCurCuveAnimation].time >= this.cubeGO.animation[UICharacterMgr.szCurCuveAnimation].length - 0.1f)
						{
							UICharacterMgr.bCuveFirstPlay = false;
							UICharacterMgr.PlayAnimation(this.cubeGO, UICharacterMgr.szCubeIdleAnimation, talker);
						}
					}
				}
				return;
			}
		}
		// Player branch: unlike the cube branch, an empty name or a missing clip switches straight
		// to idle without a time check.
		if (talker == 0 && UICharacterMgr.bFirstPlay && this.playerCloneGO != null)
		{
			if (string.IsNullOrEmpty(UICharacterMgr.szCurAnimation))
			{
				UICharacterMgr.bFirstPlay = false;
				UICharacterMgr.PlayAnimation(this.playerCloneGO, CharacterCommon.szPlayerIdleAnimation, talker);
			}
			else
			{
				AnimationClip animationClip2 = this.playerCloneGO.animation.GetClip(UICharacterMgr.szCurAnimation);
				if (animationClip2 == null)
				{
					UICharacterMgr.bFirstPlay = false;
					UICharacterMgr.PlayAnimation(this.playerCloneGO, CharacterCommon.szPlayerIdleAnimation, talker);
				}
				else if (this.playerCloneGO.animation[UICharacterMgr.szCurAnimation].time >= this.playerCloneGO.animation[UICharacterMgr.szCurAnimation].length - 0.1f)
				{
					UICharacterMgr.bFirstPlay = false;
					UICharacterMgr.PlayAnimation(this.playerCloneGO, CharacterCommon.szPlayerIdleAnimation, talker);
				}
			}
		}
	}

	/// <summary>
	/// Both PlayAnimation and PlayMorph create the target clone on first use and silently return if
	/// creation fails or the talker is neither 0 nor 10000.
	/// </summary>
	public void PlayAnimation(int talker, string anim)
	{
		if (talker == 10000)
		{
			if (!this.cubeGO)
			{
				this.cubeGO = UICharacterMgr.CreateCuveGO();
				if (this.cubeGO == null)
				{
					return;
				}
			}
			UICharacterMgr.PlayAnimation(this.cubeGO, anim, talker);
		}
		else if (talker == 0)
		{
			if (!this.playerCloneGO)
			{
				this.playerCloneGO = UICharacterMgr.CreatePlayerGO();
				if (this.playerCloneGO == null)
				{
					return;
				}
			}
			UICharacterMgr.PlayAnimation(this.playerCloneGO, anim, talker);
		}
	}

	public void PlayMorph(int talker, string anim)
	{
		if (talker == 10000)
		{
			if (!this.cubeGO)
			{
				this.cubeGO = UICharacterMgr.CreateCuveGO();
				if (this.cubeGO == null)
				{
					return;
				}
			}
			UICharacterMgr.PlayMorph(this.cubeGO, anim, talker);
		}
		else if (talker == 0)
		{
			if (!this.playerCloneGO)
			{
				this.playerCloneGO = UICharacterMgr.CreatePlayerGO();
				if (this.playerCloneGO == null)
				{
					return;
				}
			}
			UICharacterMgr.PlayMorph(this.playerCloneGO, anim, talker);
		}
	}
}
