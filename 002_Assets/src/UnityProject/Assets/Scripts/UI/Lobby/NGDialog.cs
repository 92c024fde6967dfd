/*
 * Displays dialog content pushed by Managers.uiDialog: background, image and face textures, name
 * and talk labels, letters and answer buttons. Screen clicks are forwarded to Managers.uiDialog. A
 * chosen answer goes to Managers.eventMgr.EventChoice and, if accepted, is stored and the dialog
 * advances. While auto schedule runs in the field, Update picks answers from the minimap auto
 * settings. Disabling clears textures and labels for the next dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGDialog : MonoBehaviour 
{
	public UIEventListener		listenerScreen;
	public BoxCollider			colliderScreen;
	public UITexture			texBG;
	public UITexture			texImage;
	public UITexture			texFace;
	public UILabel				labelName;
	public UILabel				labelTalk;
	public UILabel				labelTalkLarge;
	public UILabel				labelLetter;
	public UILabel				labelDecoB;
	
	public GameObject			goAnswer;
	public UIGrid				gridAnswer;
	public AnswerItem 			baseAnswerItem;
	
	/// <summary>
	/// Index matches the answers list passed to SetAnswer.
	/// </summary>
	private List<AnswerItem>	listAnswer = new List<AnswerItem>();

	void Start ()
	{
		listenerScreen.onClick				= OnClickScreen;
		listenerScreen.onDoubleClick		= OnClickScreen;
	}

	/// <summary>
	/// Resets everything so a reopened dialog starts blank with screen clicks enabled.
	/// </summary>
	void OnDisable()
	{
		texBG.mainTexture					= null;
		texBG.gameObject.SetActive( false );
		texImage.mainTexture				= null;
		texFace.mainTexture					= null;
		colliderScreen.enabled				= true;

		InitLabel();
	}

	public void InitLabel()
	{
		labelName.text						= string.Empty;
		labelLetter.text					= string.Empty;
		labelDecoB.text						= string.Empty;
		labelTalk.text						= string.Empty;
		labelTalkLarge.text					= string.Empty;

		labelName.gameObject.SetActive( false );
		labelLetter.gameObject.SetActive( false );
		labelDecoB.gameObject.SetActive( false );
		labelTalkLarge.gameObject.SetActive( false );
		labelTalk.gameObject.SetActive( false );

		int childCount						= gridAnswer.transform.childCount;
		// Walks backwards because destroyed children shift indices. Only active children are
		// removed, so the inactive template stays.
		for( int i=childCount-1;i >=0; --i )
		{
			if( gridAnswer.transform.GetChild(i).gameObject.activeSelf )
				GameObject.DestroyImmediate( gridAnswer.transform.GetChild(i).gameObject );
		}

		listAnswer.Clear();
	}

	public void SetColliderScreen( bool bEnabled )
	{
		colliderScreen.enabled				= bEnabled;
	}

	public void SetTexImage(Texture tex)
	{
		if( tex != null )
		{
			if(!texImage.gameObject.activeSelf)
				texImage.gameObject.SetActive(true);

			texImage.mainTexture			= tex;
			// Scales a 512-pixel source to 720, capped at 720. A height of 256 gives 360; 1024
			// would give 1440 and is capped to 720.
			texImage.height					= Mathf.Clamp( (int)((tex.height/512f)*720f), 0, 720 );
		}
		else
		{
			texImage.mainTexture			= null;
			texImage.gameObject.SetActive(false);
		}
	}

	public void SetTexBG(Texture tex)
	{
		SetTexBG( tex, new Rect(0,0,1f,1f));
	}

	public void SetTexBG(Texture tex, Rect uv)
	{
		if( tex != null )
		{
			if(!texBG.gameObject.activeSelf)
				texBG.gameObject.SetActive(true);

			texBG.mainTexture				= tex;
			texBG.uvRect					= uv;

			// f is screen height/width times 16/9, at least 1. 1920x1080 gives 1; 1024x768 gives
			// about 1.33, enlarging the background on taller screens.
			float f							= Mathf.Max((float)Screen.height/Screen.width*1.7777777f, 1);
			// This texture stretches only vertically, and the letter label moves up with the
			// scale.
			if( tex.name == "EndingAtlas_50" )
			{
				texBG.transform.localScale	= new Vector3(1, f, 1);
				labelLetter.transform.localPosition		= new Vector3(-500, 600*f, 0);
			}
			else
			{
				texBG.transform.localScale	= new Vector3(f, f, 1);
			}
		}
		else
		{
			texBG.mainTexture				= null;
			texBG.gameObject.SetActive(false);
		}
	}

	public void OnFadeDone()
	{
	}

	public void SetTexFace(Texture tex)
	{
		if( tex != null )
		{
			if(!texFace.gameObject.activeSelf)
				texFace.gameObject.SetActive(true);

			// Only a new texture resets the uv, so reassigning the same face keeps its crop.
			if( texFace.mainTexture != tex )
			{
				texFace.mainTexture			= tex;

				if( tex.height == tex.width )
				{
					texFace.uvRect			= new Rect(0,0,1,1);
				}
				else
				{
					// Non-square faces get a uv width of height/width starting at x 0.3. A
					// 512x1024 texture shows u from 0.3 to 0.8.
					float fratio			= (float)tex.height/(float)tex.width;

					texFace.uvRect			= new Rect(0.3f,0,fratio,1);
				}
			}
		}
		else
		{
			texFace.mainTexture				= null;
			texFace.gameObject.SetActive(false);
		}
	}

	public void SetLabelName( string strText, DialogDataType datatype )
	{
		labelName.text						= strText;
		// A non-empty name shows exactly one talk label, chosen by datatype; an empty name hides
		// the name and both talk labels.
		if( strText != string.Empty )
		{
			if( !labelName.gameObject.activeSelf )
				labelName.gameObject.SetActive( true );

			if( datatype == DialogDataType.SpeechLarge)
			{
				if( !labelTalkLarge.gameObject.activeSelf )
					labelTalkLarge.gameObject.SetActive( true );

				if( labelTalk.gameObject.activeSelf )
					labelTalk.gameObject.SetActive( false );
			}
			else
			{
				if( !labelTalk.gameObject.activeSelf )
					labelTalk.gameObject.SetActive( true );

				if( labelTalkLarge.gameObject.activeSelf )
					labelTalkLarge.gameObject.SetActive( false );
			}
		}
		else
		{
			labelName.gameObject.SetActive( false );
			labelTalkLarge.gameObject.SetActive( false );
			labelTalk.gameObject.SetActive( false );
		}
	}

	public void SetLabelTalk( string strText )
	{
		labelTalk.text						= strText;
	}

	public void SetLabelTalkLarge( string strText )
	{
		labelTalkLarge.text					= strText;
	}

	void Update()
	{
		// Answers automatically only with auto schedule on, outside tutorial 10, with answers
		// visible, and in the GameField state.
		if( EntityMyself.bAutoSchedule )
		{
			if( !Managers.FamilyData.IsTutorial(10) )
			{
				if( goAnswer.activeSelf )
				{
					if( Managers.Procedure.CurrentStateType == typeof(GameField) )
						ProcessAutoSchedule();
				}
			}
		}
	}

	void ProcessAutoSchedule()
	{
		if( Managers.uiDialog.GetDialog().datatype == DialogDataType.Question )
		{
			// Event 10000 defaults to answer 2 and event 20000 to answer 0. Each takes the first
			// answer whose type contains the NPC or monster auto setting; other events are left to
			// the player.
			int		nChoiceIndex	= 0;
			if( Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 10000 )
			{
				nChoiceIndex		= 2;

				string	_strType	= UIManager.Inst.ngMinimap.GetNpcAutoSetting();
				for (int i=0; i<Managers.uiDialog.GetDialog().answers.Count; ++i)
				{
					if( Managers.uiDialog.GetDialog().answers[i].type.Contains(_strType) )
					{
						nChoiceIndex	= i;
						break;
					}
				}
			}
			else if( Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex == 20000 )
			{
				nChoiceIndex		= 0;

				string	_strType	= UIManager.Inst.ngMinimap.GetMonsterAutoSetting();
				for (int i=0; i<Managers.uiDialog.GetDialog().answers.Count; ++i)
				{
					if( Managers.uiDialog.GetDialog().answers[i].type.Contains(_strType) )
					{
						nChoiceIndex	= i;
						break;
					}
				}
			}
			else
			{
				return;
			}

			// If the choice is refused, the answers stay visible and the next frame tries again.
			if( Managers.eventMgr.EventChoice(nChoiceIndex) )
			{
				Managers.DebugLog("--##-- choiceIndex: " + nChoiceIndex + "  " + Managers.uiDialog.GetDialog().answers[nChoiceIndex].answer );
				Managers.uiDialog.answer		= nChoiceIndex;
				Managers.uiDialog.NextData();

				goAnswer.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Rebuilds the buttons, naming each after its answer index.
	/// </summary>
	public void SetAnswer(List<Dialog.Answer> answers )
	{
		int childCount						= gridAnswer.transform.childCount;
		for( int i=childCount-1;i >=0; --i )
		{
			if( gridAnswer.transform.GetChild(i).gameObject.activeSelf )
				GameObject.DestroyImmediate( gridAnswer.transform.GetChild(i).gameObject );
		}

		listAnswer.Clear();
		for (int i=0;i<answers.Count;++i)
		{
			Dialog.Answer	answer	= answers[i];

			AnswerItem btnAnswer	= (AnswerItem)Instantiate( baseAnswerItem );
			btnAnswer.Button.gameObject.name	= i.ToString();
			btnAnswer.Button.gameObject.SetActive(true);
			btnAnswer.Button.gameObject.transform.parent = gridAnswer.transform;
			btnAnswer.Text.text					= answer.answer;
			
			listAnswer.Add( btnAnswer );
		}

		goAnswer.SetActive( true );
		gridAnswer.Reposition();
	}

	public void SetLabelLetter( string strText )
	{
		if( !labelLetter.gameObject.activeSelf )
			labelLetter.gameObject.SetActive( true );

		labelLetter.text					= strText;
	}

	public void SetLabelDecoB( string strText )
	{
		labelDecoB.text						= strText;
		// Shown only for non-empty text.
		if( strText != string.Empty )
		{
			if( !labelDecoB.gameObject.activeSelf )
				labelDecoB.gameObject.SetActive( true );
		}
		else if( labelDecoB.gameObject.activeSelf )
			labelDecoB.gameObject.SetActive( false );
	}

	public void OnClickScreen( GameObject o )
	{
		Managers.uiDialog.OnClickScreen();
	}

	public void OnClickAnswer()
	{
		// Finds which answer button raised the click; its position in listAnswer is the answer
		// index sent on.
		for( int i=0; i < listAnswer.Count; ++i)
		{
			if( UIButton.current == listAnswer[i].Button )
			{
				if( Managers.eventMgr.EventChoice(i) )
				{
					goAnswer.SetActive( false );
					Managers.uiDialog.answer			= i;
					Managers.uiDialog.NextData();
				}
			}
		}
	}
}
