/*
 * Runs a three-part prologue over one voice track. StartPrologue resets to part 1, plays the voice
 * from the start and stops the background audio. Each click handler jumps to the next part and
 * seeks the voice to that part's fixed start time; the third click ends the prologue. While asset
 * bundle loading is enabled, clicks are ignored unless a funcPrologue_N call has set bForceSkip
 * first. EndPrologue stops the voice, hides the object, may start the loading movie on the first
 * play, destroys the instance registered with UIManager and resumes the background audio.
 */
using UnityEngine;

public class NGPrologueManager : MonoBehaviour 
{
	/// <summary>
	/// Start offsets in seconds that the click handlers seek the voice track to. Part 2 starts at
	/// 61 s and part 3 at 82 s.
	/// </summary>
	private const float PROLOGUE_TIME_1			= 61.0f;	// 연출 1 재생 시간
	private const float PROLOGUE_TIME_2			= 82.0f;	// 연출 2 재생 시간
	private const float PROLOGUE_TIME_3			= 155.0f;	// 연출 3 재생 시간

	private const float TOTAL_PROLOGUE_TIME		= 155.0f;	// 프롤로그 영상 예상 시간

#region member vars
	/// <summary>
	/// Elapsed time since StartPrologue. The click handlers overwrite it with the start time of the
	/// part they jump to.
	/// </summary>
	float fDelta;											// 경과 시간 저장
	
	public GameObject		goPrologue_1;					// 프롤로그 연출 1
	public GameObject		goPrologue_2;					// 프롤로그 연출 2
	public GameObject		goPrologue_3;					// 프롤로그 연출 3

	public UIEventListener	uiEventListener_1;
	public UIEventListener	uiEventListener_2;
	public UIEventListener	uiEventListener_3;
	
	public AudioSource		audioPrologue;					// 프롤로그 보이스
#endregion 
	enum ePrologueStep
	{
		Step_1,
		Step_2,
		Step_3,
	}
	
	ePrologueStep			eStep;
	/// <summary>
	/// Set by the funcPrologue_N calls to get past the loading guard once. Each click handler
	/// clears it after it runs.
	/// </summary>
	bool bForceSkip			= false;
	
	void Awake()
	{
		if(goPrologue_1) { goPrologue_1.SetActive(false); }
		if(goPrologue_2) { goPrologue_2.SetActive(false); }
		if(goPrologue_3) { goPrologue_3.SetActive(false); }

		if(uiEventListener_1) { uiEventListener_1.onClick = OnClickPrologue_1; }
		if(uiEventListener_2) { uiEventListener_2.onClick = OnClickPrologue_2; }
		if(uiEventListener_3) { uiEventListener_3.onClick = OnClickPrologue_3; }
		
		// The voice must not play before StartPrologue is called.
		StopAudio();
	}
	
	void Update()
	{
		fDelta += Time.deltaTime;
	}
	
	public void StartPrologue()
	{
		fDelta = 0f;
		eStep = ePrologueStep.Step_1;
		// Passing 0 starts playback from the beginning. PlayAudio only seeks for other values, so
		// this call has to come first.
		PlayAudio(0f);
		SetActivePrologue();
		
		this.gameObject.SetActive(true);
		Managers.Audio._curBgAudioSrc.Stop();
	}
	
	public void EndPrologue()
	{
		StopAudio();
		
		this.gameObject.SetActive(false);
		
		// The first-play flag is cleared here, so the loading movie can start at most once, and
		// only if asset bundle loading is not already on.
		if(UIManager.Inst.bPrologueFirstPlay)
		{
			UIManager.Inst.bPrologueFirstPlay = false;
			
			if( !AssetBundleManager.Instance.loadingEnable )
				UIManager.Inst.StartLoadingMovie();
		}
		
		if(UIManager.Inst.ngPrologueManager)
		{
			Destroy(UIManager.Inst.ngPrologueManager.gameObject);
			UIManager.Inst.ngPrologueManager = null;
		}
		Managers.Audio._curBgAudioSrc.Play();
	}
	
	/// <summary>
	/// Unlike EndPrologue, this only hides the object and resumes the background audio. The voice
	/// is not stopped and nothing is destroyed.
	/// </summary>
	public void DestroyPrologue()
	{
		this.gameObject.SetActive(false);
		Managers.Audio._curBgAudioSrc.Play();
	}
	
	public void funcPrologue_1()
	{
		bForceSkip = true;
		OnClickPrologue_1(this.gameObject);
	}

	public void funcPrologue_2()
	{
		bForceSkip = true;
		OnClickPrologue_2(this.gameObject);
	}

	public void funcPrologue_3()
	{
		bForceSkip = true;
		OnClickPrologue_3(this.gameObject);
	}
	
	public void OnClickPrologue_1(GameObject go)
	{
		if(AssetBundleManager.Instance.loadingEnable && !bForceSkip)
			return;
		
		eStep = ePrologueStep.Step_2;
		fDelta = PROLOGUE_TIME_1;
		PlayAudio(fDelta);
		SetActivePrologue();
		bForceSkip = false;
	}

	public void OnClickPrologue_2(GameObject go)
	{
		if(AssetBundleManager.Instance.loadingEnable && !bForceSkip)
			return;
		
		eStep = ePrologueStep.Step_3;
		fDelta = PROLOGUE_TIME_2;
		PlayAudio(fDelta);
		SetActivePrologue();
		bForceSkip = false;
	}
	
	public void OnClickPrologue_3(GameObject go)
	{
		if(AssetBundleManager.Instance.loadingEnable && !bForceSkip)
			return;
		
		eStep = ePrologueStep.Step_1;
		fDelta = TOTAL_PROLOGUE_TIME;
		EndPrologue();
		bForceSkip = false;
	}
	
	void PlayAudio(float fTime)
	{
		if(audioPrologue)
		{
			// Any non-zero time only moves the playhead and does not call Play, so the source must
			// already be playing from StartPrologue.
			if(fTime == 0f)
				audioPrologue.Play();
			else
				audioPrologue.time = fTime;
		}	
	}
	
	void StopAudio()
	{
		if(audioPrologue) { audioPrologue.Stop(); }	
	}
	
	/// <summary>
	/// Exactly one part object is active, the one matching eStep.
	/// </summary>
	void SetActivePrologue()
	{
		if(goPrologue_1) { goPrologue_1.SetActive(eStep == ePrologueStep.Step_1); }
		if(goPrologue_2) { goPrologue_2.SetActive(eStep == ePrologueStep.Step_2); }
		if(goPrologue_3) { goPrologue_3.SetActive(eStep == ePrologueStep.Step_3); }
	}
}
