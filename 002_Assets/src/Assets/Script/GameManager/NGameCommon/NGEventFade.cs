/*
 * Runs a full-screen fade overlay as a state machine ticked in Update. Fade-in raises the
 * background sprite's alpha, the hold state keeps the screen covered, fade-out lowers the alpha,
 * and the idle state switches the object off. Paired start and end calls for events, scene changes
 * and scene info move between these states. Each end call is guarded by a flag, so it acts only
 * after its start. Scene info also fills a title and notice labels from the schedule table.
 */
using UnityEngine;

public class NGEventFade : MonoBehaviour
{
	/// <summary>
	/// eEventBG is the fully covered hold state; eLoadInfo does nothing in Update until
	/// LoadInfoShow(false) leaves it.
	/// </summary>
	public enum EventState
	{
		eFadeOut,
		eFadeIn,
		eEventBG,
		eLoadInfo,
		eNone
	}
	
	public float		fFadeTime = 1f;
	private EventState	eState = EventState.eNone;
	private Color		fadeColor = Color.white;
	public	UISprite	spriteBG;
	public				GameObject goSceneInfo;
	public				GameObject goLoadInfo;
	public				UILabel labelTop;
	public				UILabel[] labelNotice;
	private				UIPanel panelFade;
	// © GC Á¦°Ĺ
	public	bool		bUnloadResource;
	private	float		fTime;
	private	bool		bSceneChangeStart;
	private	bool		bEventStart;
	private	bool		bSceneInfo;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
        panelFade = GetComponent<UIPanel>();
	}

	public bool IsDone()
	{
		// True once the screen is fully covered, either because a fade-in finished or because a
		// cover was set directly.
		return	( eState == EventState.eEventBG );
	}
	public bool IsEnd()
	{
		return	( eState == EventState.eNone );
	}
	public void InitEventFade()
	{
		EventEnd();
	}
	public void EventStart()
	{
		bEventStart = true;
		this.gameObject.SetActive( true );
		fTime = 0f;
		eState = EventState.eFadeIn;
	}
	public void EventEnd()
	{
		// Without a matching EventStart this returns at once, so repeated EventEnd calls start
		// only one fade-out.
		if( bEventStart == false )
		{
			return;
		}
		bEventStart = false;
		this.gameObject.SetActive( true );
		fTime = 0f;
		eState = EventState.eFadeOut;
    }

	public void SceneChangeStart()
	{
		bSceneChangeStart = true;
		ShowFront();
		// Unlike EventStart there is no fade-in: alpha is forced to 1 and the hold state is
		// entered at once.
		fadeColor.a = 1;
		this.gameObject.SetActive( true );
		eState = EventState.eEventBG;
	}
	public void SceneChangeEnd()
	{
		if( bSceneChangeStart == false )
		{
			return;
		}
		bSceneChangeStart = false;
		ShowFront();
		fTime = 0f;
		// Resets the duration to 1 second so a changed fFadeTime does not carry into this
		// fade-out.
		fFadeTime = 1f;
		this.gameObject.SetActive( true );
		eState = EventState.eFadeOut;
    }

	public void SceneInfoStart()
	{
        if (bSceneInfo == true)
        {
            return;
        }

        // An active scene-change cover is ended first so its flag is cleared; the fade-out it
        // starts is overridden below when this call sets the cover again.
        if( bSceneChangeStart )
		{
			SceneChangeEnd();	// ŔĚ°ÍŔ» ÇĎÁö ľĘŔ¸¸é ·Îµůżˇ ¸ő˝şĹÍ ŔüĽŰ Ăł¸® şŻ°ćŔ¸·Î ŔÎÇŘ À§ÄˇŔüĽŰ ¸Ţ˝ĂÁö°ˇ ¸ŐŔú żŔÁř ¶§ąö·Á ˝ÇĆĐÇŃ´Ů.
		}

		bSceneInfo = true;
		// Schedule 0 gets a plain scene-change cover with no info panel.
		if( Managers.FamilyData.dwCurSchedule == 0 )
		{
			SceneChangeStart();
			return;
		}

		ShowFront();
		fadeColor.a = 1;
		this.gameObject.SetActive( true );
		eState = EventState.eEventBG;
		SetSceneInfo( true );
	}
	public void SceneInfoEnd()
	{
		if( bSceneInfo == false )
		{
			return;
		}
		bSceneInfo = false;

		if( Managers.FamilyData.dwCurSchedule == 0 )
		{
			SceneChangeEnd();
			return;
		}
		bSceneChangeStart = false;
		ShowFront();
		fTime = 0f;
		fFadeTime = 1f;
		this.gameObject.SetActive( true );
		eState = EventState.eFadeOut;
		SetSceneInfo( false );
	}
	private void SetSceneInfo( bool bActive )
	{
		if( bActive == false )
		{
			goSceneInfo.SetActive( false );
			return;
		}
		goSceneInfo.SetActive( true );
		GameTableStruct.SCHEDULE_TABLE pScheduleTable = null;
		// A schedule id missing from the table leaves the info panel hidden.
		if( Managers.table.m_tbl_Schedule.TryGetValue( Managers.FamilyData.dwCurSchedule, out pScheduleTable ) )
		{
			labelTop.spacingX = 0;
			labelTop.text = pScheduleTable.szName;
			// Integer spacing spreads the title over 450 units: width 250 with 9 characters gives
			// (450-250)/10 = 20, and titles wider than 450 clamp to 0.
			labelTop.spacingX = Mathf.Clamp( ( 450 - labelTop.width ) / ( labelTop.text.Length + 1 ), 0, 450 );

			// Groups schedules by id / 10000, so 60002 falls in group 6; ids outside groups 1 to 9
			// keep the notice labels' previous text.
			switch( Managers.FamilyData.dwCurSchedule / 10000 )
			{
			case 1:		// ąţ·Á˝Ă±â
				labelNotice[0].text = StringDefine.Get( 261 );
				labelNotice[1].text = StringDefine.Get( 263 );
				labelNotice[2].text = "";
				break;
			case 2:		// ą«·á±â°Ç
				labelNotice[0].text = StringDefine.Get( 260 );
				labelNotice[1].text = StringDefine.Get( 262 );
				labelNotice[2].text = "";
				break;
			case 3:		// ±Ç·Â˝Ă±â
				labelNotice[0].text = StringDefine.Get( 264 );
				labelNotice[1].text = StringDefine.Get( 265 );
				labelNotice[2].text = "";
				break;
			case 4:		// Ăł˝ÇŔÎ ąýŔÇ ŔáŔÎ
				labelNotice[0].text = StringDefine.Get( 268 );
				labelNotice[1].text = StringDefine.Get( 269 );
				labelNotice[2].text = StringDefine.Get( 270 );
				break;
			case 5:		// ±ŮŔýżŁ Çö¸í˝Ă±â
				labelNotice[0].text = StringDefine.Get( 266 );
				labelNotice[1].text = StringDefine.Get( 267 );
				labelNotice[2].text = "";
				break;
			case 6:		// ¸¶Ľúź®ŔÇ ąćŔ¸·Î ĂŁľĆ°ˇ
				// Within group 6, these two ids reuse group 2's notices and every other id reuses
				// group 1's.
				if( Managers.FamilyData.dwCurSchedule == 60002 || Managers.FamilyData.dwCurSchedule == 60003 )
				{
					labelNotice[0].text = StringDefine.Get( 260 );
					labelNotice[1].text = StringDefine.Get( 262 );
					labelNotice[2].text = "";
				}
				else
				{
					labelNotice[0].text = StringDefine.Get( 261 );
					labelNotice[1].text = StringDefine.Get( 263 );
					labelNotice[2].text = "";
				}
				break;
			case 7:		// ľľ°čŔÇ łî¶ű˝˝Ŕü Ć©Ĺä¸®żö
				labelNotice[0].text = StringDefine.Get( 271 );
				labelNotice[1].text = StringDefine.Get( 272 );
				labelNotice[2].text = StringDefine.Get( 274 );
				break;
			case 8:		// ˝Ă˝şĹŰ ˝Ă·Ă
				labelNotice[0].text = StringDefine.Get( 278 );
				labelNotice[1].text = "";
				labelNotice[2].text = "";
				break;
			case 9:		// ľČąćżřČ÷ Áľżř˝Ă˝ş
				labelNotice[0].text = StringDefine.Get( 280 );
				labelNotice[1].text = "";
				labelNotice[2].text = "";
				break;
			}
		}
		else
		{
			goSceneInfo.SetActive( false );
		}
	}
	// Fade Ăł¸®
	public void Update()
	{
		float	fAlpha = 0f;
		switch( eState )
		{
		case EventState.eFadeOut:
			// Alpha runs from 1 to 0 over fFadeTime; with 1 second it reaches 0.05 at about 0.95 s
			// and snaps to 0, and the next frame's eNone deactivates the object.
			fAlpha = Mathf.Lerp(1f, 0f, fTime / fFadeTime);
			fadeColor.a = UICommon.ClampRateCos(fAlpha, 0, 1);
			spriteBG.color = fadeColor;
			if( fAlpha <= 0.05f)
			{
				fTime = 0f;
				fadeColor.a = 0f;
				eState = EventState.eNone;
				fFadeTime = 1f;
            }
            else
            {
                fTime += Time.deltaTime;
            }
			break;
		case EventState.eFadeIn:
			// Finishes at 0.98 and forces alpha to 1, so the hold state starts without waiting out
			// the last fraction of the fade.
			fAlpha = Mathf.Lerp(0f, 1f, fTime / fFadeTime);
			fadeColor.a = UICommon.ClampRateCos(fAlpha, 0, 1);
			spriteBG.color = fadeColor;
			if( fAlpha >= 0.98f)
			{
				fTime = 0f;
				fadeColor.a = 1f;
				eState = EventState.eEventBG;

				// Load¸¸ĽĽŔÔ´ë·Î ĽÓµµ°ř˝Äżˇ¸Â°Ô ´ÜĽřČ­ ÇÔ.
				if (bUnloadResource == true)
				{
					AsyncOperation op = Resources.UnloadUnusedAssets();
					bUnloadResource = false;
				}
            }
            else
            {
                fTime += Time.deltaTime;
            }
			break;
		case EventState.eEventBG:
			spriteBG.color = fadeColor;
			break;
		case EventState.eLoadInfo:
			break;
		case EventState.eNone:
			// Update stops once the object is inactive, which is why every start call reactivates
			// it.
			this.gameObject.SetActive( false );
			break;
		}
	}
	public void ShowFront()
	{
	}
	public void ShowBack()
	{
	}
	public void LoadInfoShow( bool bShow )
	{
		// Hiding restores the background and scene info objects and switches off at once, with no
		// fade-out.
		if( bShow == false )
		{
			eState = EventState.eNone;
			goLoadInfo.SetActive( false );
			spriteBG.gameObject.SetActive( true );
			goSceneInfo.SetActive( true );
			this.gameObject.SetActive( false );
			return;
		}

		this.gameObject.SetActive( true );
		goLoadInfo.SetActive( true );
		spriteBG.gameObject.SetActive( false );
		goSceneInfo.SetActive( false );
		eState = EventState.eLoadInfo;
	}
}
