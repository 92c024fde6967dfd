/*
 * Drives a scripted conversation. A list of Dialog entries, loaded by type from DialogDefine, is
 * walked with curIndex. Each entry is prepared once by ClearData and then advanced by Update's
 * timers, by OnClickScreen or CompleteTalk, or by load callbacks that call NextData. NextData
 * moves the cursor: it branches on Question answers, splices Link targets in after the current
 * entry, and ends through EndDialog past the last entry. Otherwise it calls ClearData, so runs of
 * instant entries are handled recursively in one call. Setting active wipes the list, faces and
 * cursor, so entries must be loaded after activation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDialog : MonoBehaviour
{
	public string szDialogType;
	/// <summary>
	/// Index into dialog of the entry being shown. Reads use dialog[curIndex], so callers check
	/// dialog.Count &lt;= curIndex first. Running past the end is how a conversation finishes.
	/// </summary>
	public int curIndex;
	/// <summary>
	/// Entries of the running conversation. InsertData splices after curIndex, AddDialog appends at
	/// the end, and Active clears it.
	/// </summary>
	public List<Dialog> dialog = new List<Dialog>();

	/// <summary>
	/// Seconds between revealed characters for SpeechLetter entries; at 0.04 a 50-character line is
	/// fully typed in about two seconds.
	/// </summary>
	private const float DeleyTyping = 0.04f;

	/// <summary>
	/// Seconds a Speech entry with no voice stays up before Update advances it on its own.
	/// </summary>
	private const float EmptyVoiceSkip = 3f;

	/// <summary>
	/// Countdown in seconds. It is set from an entry's fDelay for timed entries and reused as the
	/// per-character timer while typing.
	/// </summary>
	private float fDeley;

	/// <summary>
	/// Talker id whose name is shown when an entry's talker is 2; at 0 no name is looked up.
	/// </summary>
	private int nMyHoroscope;

	/// <summary>
	/// Invoked by EndDialog and then cleared, so it fires once per conversation.
	/// </summary>
	public OnEndCallback OnDialogEnd;

	public UIRenderTexture faceTexture;

	private RenderTexture renderTexture;

	/// <summary>
	/// While set, Update returns early unless the pet-acquire or tutorial bypass applies, and Event
	/// and AttentionUI commands do not advance by themselves.
	/// </summary>
	public bool dialogPause;

	public bool dialogPauseAndShow;

	/// <summary>
	/// Blocks advancing by click in OnClickScreen; a typing reveal can still be completed.
	/// </summary>
	public bool forceWait;

	/// <summary>
	/// Chosen answer of the current Question. -1 means none yet and makes NextData wait; ClearData
	/// resets it and preselects 0 when only one answer exists.
	/// </summary>
	public int answer = -1;

	/// <summary>
	/// Part of a SpeechLetter entry revealed so far; comparing its length with the full talk tells
	/// whether typing is done.
	/// </summary>
	private string text = string.Empty;

	/// <summary>
	/// Seconds spent on a voiceless Speech entry; ClearData resets it for each new entry.
	/// </summary>
	private float fAutoSkipDelay;

	/// <summary>
	/// Face textures keyed by talker id, filled by funcCompletedFaceLoad. The field is static, so
	/// all instances share it, and every assignment of active empties it.
	/// </summary>
	public static Dictionary<int, Texture> dicFace = new Dictionary<int, Texture>();

	public bool bEnable = true;

	private EntityMyself myself;

	/// <summary>
	/// Dialog type queued by SetDialog while one is running; "None" means nothing is queued.
	/// </summary>
	private string nextType = "None";

	private string[] nextArgs = { string.Empty };

	/// <summary>
	/// Text put in place of {f0} in shown entries and festival speeches.
	/// </summary>
	public string resultName = string.Empty;

	/// <summary>
	/// Text put in place of {f1} in shown entries and festival speeches.
	/// </summary>
	public string resultItem = string.Empty;

	/// <summary>
	/// Supplies the {resultString1}/{resultString2} values, the Condition parser and RAND_VALUE,
	/// which picks a voice variant.
	/// </summary>
	public EventScript eventScriptParser = new EventScript();

	private EventDialog eventDialog = new EventDialog();

	public List<FestivalSpeech> speechList = new List<FestivalSpeech>();

	/// <summary>
	/// Currently instantiated event background. ngBGClear destroys it before a new one is stored,
	/// so at most one is kept.
	/// </summary>
	public GameObject NguiBG;

	/// <summary>
	/// One-shot flag that forces EventBG depth on the next placed background; it is cleared after
	/// each placement.
	/// </summary>
	public bool bEventNguiBG;

	private bool _active;

	/// <summary>
	/// Row chosen by GetSpeech and reused by GetSpeechAnimation and GetSpeechVoice, so text,
	/// animation and voice come from one row; GetSpeech must run first.
	/// </summary>
	private int nRandomFestivalSpeech;

	/// <summary>
	/// Setting calls Active on every assignment, even when the value does not change, so any set
	/// resets the conversation state.
	/// </summary>
	public bool active
	{
		get
		{
			return _active;
		}
		set
		{
			Active(value);
			if (_active != value)
			{
				_active = value;
			}
		}
	}

	private void Start()
	{
		// Runs Active(false) to hide the panel and empty the state before the first frame.
		active = false;
		if (renderTexture == null)
		{
			// Width follows the screen aspect with a fixed height of 512; at 1920x1080 the aspect
			// is about 1.78, giving a width of 910.
			float aspect = (float)Screen.width / (float)Screen.height;
			// Pixel format depends on platform: default in the Windows editor, ARGB32 on iPhone
			// and ARGB4444 elsewhere.
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				renderTexture = new RenderTexture((int)(512f * aspect), 512, 32, RenderTextureFormat.Default);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				renderTexture = new RenderTexture((int)(512f * aspect), 512, 32, RenderTextureFormat.ARGB32);
			}
			else
			{
				renderTexture = new RenderTexture((int)(512f * aspect), 512, 32, RenderTextureFormat.ARGB4444);
			}
		}
		// The face camera renders into renderTexture and survives scene loads, so it is built only
		// once.
		if (faceTexture == null)
		{
			faceTexture = new UIRenderTexture();
			faceTexture.Init();
			faceTexture.renderCamera.camera.farClipPlane = 2f;
			faceTexture.renderCamera.camera.fieldOfView = 50f;
			faceTexture.RenderTexture(renderTexture);
			DontDestroyOnLoad(faceTexture.renderCamera);
		}
	}

	/// <summary>
	/// Shows or hides the NGUI dialog panel and wipes the conversation: entries, cached faces,
	/// cursor, answer, typed text and event background. Anything loaded before this call is lost.
	/// </summary>
	public void Active(bool bActive)
	{
		if ((bool)UIManager.Inst.ngDialog)
		{
			UIManager.Inst.ngDialog.gameObject.SetActive(bActive);
		}
		dialog.Clear();
		dicFace.Clear();
		curIndex = 0;
		answer = -1;
		text = string.Empty;
		if (NguiBG != null)
		{
			UnityEngine.Object.Destroy(NguiBG);
			NguiBG = null;
		}
	}

	/// <summary>
	/// Starts a conversation of the given type. If one is running, the type is only queued in
	/// nextType, and Update loads it on a later frame.
	/// </summary>
	public void SetDialog(string type, params string[] args)
	{
		if (active)
		{
			nextType = type;
			nextArgs = args;
			return;
		}
		szDialogType = type;
		// Activation must come before loading, because the active setter clears dialog.
		active = true;
		dialog = DialogDefine.GetData(type);
		// A type with no entries ends at once and still runs the end callback.
		if (dialog.Count == 0)
		{
			active = false;
			EndDialog();
			return;
		}
		int count = dialog.Count;
		// Preloads face textures for talkers that have a face entry. Ids 0 and 10000 are skipped
		// because DrawFace renders them live, and id 1 is skipped because it gets no face.
		for (int i = 0; i < count; i++)
		{
			if (!dicFace.ContainsKey(dialog[i].talker) && DialogDefine.talker.ContainsKey(dialog[i].talker) && dialog[i].talker != 0 && dialog[i].talker != 1 && dialog[i].talker != 10000)
			{
				string faceFile = DialogDefine.talker[dialog[i].talker].Face + "_png";
				addFace(dialog[i].talker, faceFile);
			}
		}
		// Prepares the first entry.
		ClearData();
	}

	/// <summary>
	/// Chooses how a type joins a running conversation. New queues it, Add appends its entries,
	/// Insert splices them after the current one, and Force drops the current conversation. When
	/// idle, all four just start it.
	/// </summary>
	public void SetDialog(string type, DialogExcuteType excute)
	{
		switch (excute)
		{
		case DialogExcuteType.NewExcute:
			SetDialog(type);
			break;
		case DialogExcuteType.AddExcute:
			if (active)
			{
				AddDialog(type);
			}
			else
			{
				SetDialog(type);
			}
			break;
		case DialogExcuteType.InsertExcute:
			if (active)
			{
				InserNextData(type);
			}
			else
			{
				SetDialog(type);
			}
			break;
		case DialogExcuteType.ForceExcute:
			// Setting active to false resets the list, so the following SetDialog starts at once
			// instead of queueing.
			active = false;
			SetDialog(type);
			break;
		}
	}

	/// <summary>
	/// Repeats the loading part of SetDialog for entries already placed in dialog by other code; it
	/// does not change active.
	/// </summary>
	public void StartDialog()
	{
		if (dialog.Count == 0)
		{
			active = false;
			EndDialog();
			return;
		}
		int count = dialog.Count;
		for (int i = 0; i < count; i++)
		{
			if (!dicFace.ContainsKey(dialog[i].talker) && DialogDefine.talker.ContainsKey(dialog[i].talker) && dialog[i].talker != 0 && dialog[i].talker != 1 && dialog[i].talker != 10000)
			{
				string faceFile = DialogDefine.talker[dialog[i].talker].Face + "_png";
				addFace(dialog[i].talker, faceFile);
			}
		}
		ClearData();
	}

	/// <summary>
	/// Chooses the face for speaking entries each frame. Talkers 0 and 10000 use the live render
	/// texture. Other talkers, apart from 1 and -1, use the cached face, and a missing one starts a
	/// load and appears on a later frame. Non-speaking entries clear the face.
	/// </summary>
	public void DrawFace()
	{
		if (dialog[curIndex].datatype == DialogDataType.Speech || dialog[curIndex].datatype == DialogDataType.SpeechLarge || dialog[curIndex].datatype == DialogDataType.Question || dialog[curIndex].datatype == DialogDataType.SpeechDelay)
		{
			if (dialog[curIndex].talker == 0 || dialog[curIndex].talker == 10000)
			{
				// The panel gets the render texture only when CameraRender reports true; the
				// texture is refreshed every frame regardless.
				if (faceTexture.CameraRender(dialog[curIndex].talker))
				{
					UIManager.Inst.ngDialog.SetTexFace(renderTexture);
				}
				faceTexture.UpdateRenderTexture(dialog[curIndex].talker);
				return;
			}
			if (dialog[curIndex].talker != 1 && dialog[curIndex].talker != -1)
			{
				if (!dicFace.ContainsKey(dialog[curIndex].talker))
				{
					if (DialogDefine.talker.ContainsKey(dialog[curIndex].talker))
					{
						string faceFile = DialogDefine.talker[dialog[curIndex].talker].Face + "_png";
						addFace(dialog[curIndex].talker, faceFile);
					}
				}
				else if (dicFace[dialog[curIndex].talker] != null)
				{
					UIManager.Inst.ngDialog.SetTexFace(dicFace[dialog[curIndex].talker]);
				}
			}
		}
		else
		{
			UIManager.Inst.ngDialog.SetTexFace(null);
		}
	}

	/// <summary>
	/// Per-frame driver. It counts down timed entries, waits for the voice or the no-voice timeout
	/// on Speech, types SpeechLetter text and then redraws the face. Other types, such as Function
	/// or Question, wait for clicks or outside code.
	/// </summary>
	private void Update()
	{
		// The loading, pause and player-entity gates apply only when neither the pet-acquire flag
		// nor tutorial 10 is set.
		if (!NGHope.s_bPetAcquireDialog && !Managers.FamilyData.IsTutorial(10))
		{
			if (AssetBundleManager.Instance.IsLoadingLevel)
			{
				return;
			}
			if (dialogPause)
			{
				return;
			}
			myself = EntityMgr.Instance.GetEntityMySelf();
			// Waits until the player entity exists and either its shape is loaded or audio is
			// ready.
			if (myself == null || (!myself.IsShapeLoad && !AudioManager.IsReady))
			{
				return;
			}
		}
		// Past the end, deactivating resets the state; EndDialog is not called on this path.
		if (dialog.Count <= curIndex)
		{
			active = false;
			return;
		}
		// A type queued by SetDialog replaces the running conversation here: deactivating clears
		// it, so the queued SetDialog loads directly.
		if (nextType != "None")
		{
			active = false;
			SetDialog(nextType, nextArgs);
			nextType = "None";
			nextArgs = new string[0];
		}
		switch (dialog[curIndex].datatype)
		{
		case DialogDataType.Delay:
		case DialogDataType.FadeOut:
		case DialogDataType.Message:
		case DialogDataType.SpeechDelay:
			// Counts down the delay set by ClearData. FadeOut entries wait here because their load
			// callback does not advance them.
			if (fDeley > 0f)
			{
				fDeley -= Time.deltaTime;
				break;
			}
			NextData();
			if (dialog.Count <= curIndex)
			{
				active = false;
				EndDialog();
				return;
			}
			break;
		case DialogDataType.Speech:
		case DialogDataType.SpeechLarge:
		{
			bool bNext = false;
			// With a voice, the entry advances once the clip has loaded and stopped playing;
			// without one, it advances after more than three seconds.
			if (dialog[curIndex].szVoice != string.Empty)
			{
				if (Managers.Audio.IsClipLoaded() && !Managers.Audio.IsPlayingVoice())
				{
					bNext = true;
				}
			}
			else
			{
				fAutoSkipDelay += Time.deltaTime;
				if (fAutoSkipDelay > EmptyVoiceSkip)
				{
					bNext = true;
				}
			}
			if (bNext)
			{
				NextData();
				if (dialog.Count <= curIndex)
				{
					active = false;
					EndDialog();
					return;
				}
			}
			break;
		}
		case DialogDataType.SpeechLetter:
			// Reveals one more character each time the 0.04 s timer expires, so the talk "Hello"
			// takes five steps. A click in OnClickScreen can jump to the full text.
			if (text.Length != dialog[curIndex].talk.Length)
			{
				if (fDeley > 0f)
				{
					fDeley -= Time.deltaTime;
				}
				else
				{
					text = dialog[curIndex].talk.Substring(0, text.Length + 1);
					fDeley = DeleyTyping;
				}
			}
			// The label is set every frame, so a full reveal made by OnClickScreen shows on the
			// next frame.
			UIManager.Inst.ngDialog.SetLabelLetter(text);
			break;
		}
		DrawFace();
	}

	/// <summary>
	/// Moves the cursor forward. Questions wait for an answer and then branch, and Link entries
	/// splice in the named dialog; other entries step by one. Passing the last entry deactivates
	/// and calls EndDialog; otherwise ClearData prepares the new entry, which may call NextData
	/// again.
	/// </summary>
	public void NextData()
	{
		if (dialog.Count <= curIndex)
		{
			return;
		}
		Managers.DebugLog("NextData()++++++++++++++talk: " + dialog[curIndex].talk + "  DialogDataType : " + dialog[curIndex].datatype + "  curIndex: " + curIndex);
		if (dialog[curIndex].datatype == DialogDataType.Question)
		{
			if (answer == -1)
			{
				return;
			}
			// The answer's type is resolved to a dialog type. Its entries are inserted right after
			// the question, and then the cursor steps onto them.
			string dialogType = DialogDefine.GetDialogType(dialog[curIndex].answers[answer].type);
			if (dialogType != "None " || dialog[curIndex].answers[answer].type == "None")
			{
				List<Dialog> data = DialogDefine.GetData(dialogType);
				InsertData(data);
				curIndex++;
				if (dialog.Count <= curIndex)
				{
					active = false;
					EndDialog();
					return;
				}
			}
			else
			{
				// Otherwise the question is rewritten in place into a Function entry whose talk is
				// the answer's type, and ClearData runs it as a command without moving the cursor.
				dialog[curIndex].datatype = DialogDataType.Function;
				dialog[curIndex].talk = dialog[curIndex].answers[answer].type;
			}
			ClearData();
			return;
		}
		if (dialog[curIndex].datatype == DialogDataType.Link)
		{
			// A Link entry names a dialog type; InserNextData splices that dialog's entries after
			// the link and steps onto the first of them.
			InserNextData(dialog[curIndex].talk);
			return;
		}
		curIndex++;
		if (dialog.Count <= curIndex)
		{
			active = false;
			EndDialog();
		}
		else
		{
			ClearData();
		}
	}

	/// <summary>
	/// Splices the resolved dialog after the current entry and moves onto it. If the resolved list
	/// is empty and the current entry was the last, the conversation ends.
	/// </summary>
	public void InserNextData(string type)
	{
		string dialogType = DialogDefine.GetDialogType(type);
		List<Dialog> data = DialogDefine.GetData(dialogType);
		InsertData(data);
		curIndex++;
		if (dialog.Count <= curIndex)
		{
			active = false;
			EndDialog();
		}
		else
		{
			ClearData();
		}
	}

	/// <summary>
	/// Advances the instance held by Managers.uiDialog, which need not be this one.
	/// </summary>
	public void storageOpenDialog()
	{
		Managers.uiDialog.NextData();
	}

	public void storeOpenDialog()
	{
		Managers.uiDialog.NextData();
	}

	/// <summary>
	/// Asset-bundle callback for an NGUIBG entry. It places the loaded prefab under the UI camera
	/// the same way the editor path in ClearData does, then advances even when loading failed.
	/// </summary>
	private void funcNGUIBGLoadCompleted(object res, object param)
	{
		ABResource resource = res as ABResource;
		if (resource != null)
		{
			GameObject prefab = resource.GetObject((string)param, typeof(GameObject)) as GameObject;
			if (prefab != null)
			{
				// Scales up on screens narrower than 16:9. At 1024x768 the scale is 768/1024*16/9
				// = 1.33; at 16:9 it is 1; at 2560x1080 it would be 0.75 and is clamped to 1.
				float scale = Mathf.Max((float)Screen.height / (float)Screen.width * 16f / 9f, 1f);
				GameObject background = UnityEngine.Object.Instantiate(prefab) as GameObject;
				background.transform.parent = UIManager.Inst.camTransform;
				background.transform.localScale = new Vector3(scale, scale, 1f);
				ngBGClear();
				NguiBG = background;
				// EventBG depth applies when the one-shot flag is set or the name contains none of
				// the four keywords. Names containing sanatorium, runaway or rest also end the
				// event fade.
				if (bEventNguiBG || (!background.name.Contains("Vacation") && !background.name.Contains("rest") && !background.name.Contains("sanatorium") && !background.name.Contains("runaway")))
				{
					UIManager.SetPanelDepth(background, UIManager.NGType.EventBG);
				}
				if (background.name.Contains("sanatorium") || background.name.Contains("runaway") || background.name.Contains("rest"))
				{
					UIManager.Inst.ngEventFade.EventEnd();
				}
				bEventNguiBG = false;
				// Integer division, so any schedule value from 30000 to 39999 also ends the
				// scene-info fade.
				if (Managers.FamilyData.dwCurSchedule / 10000 == 3)
				{
					UIManager.Inst.ngEventFade.SceneInfoEnd();
				}
			}
		}
		NextData();
	}

	public void ngBGClear()
	{
		if (NguiBG != null)
		{
			UnityEngine.Object.Destroy(NguiBG);
			NguiBG = null;
		}
	}

	/// <summary>
	/// Prepares or runs the entry at curIndex. It sets the talker name and handles background,
	/// image and command entries, many of which advance at once or from a load callback and then
	/// return. For text entries it fills placeholders and plays the voice, and finally it resets
	/// typing, answer and auto-skip state. curIndex must be in range.
	/// </summary>
	public void ClearData()
	{
		// Clears the labels before the new entry fills them.
		UIManager.Inst.ngDialog.InitLabel();
		if (dialog[curIndex].datatype == DialogDataType.Speech || dialog[curIndex].datatype == DialogDataType.SpeechLarge || dialog[curIndex].datatype == DialogDataType.SpeechTbl || dialog[curIndex].datatype == DialogDataType.Question || dialog[curIndex].datatype == DialogDataType.SpeechDelay)
		{
			if (dialog[curIndex].datatype == DialogDataType.Question)
			{
				UIManager.Inst.ngDialog.SetAnswer(dialog[curIndex].answers);
			}
			string talkerName = string.Empty;
			// Talker 0 shows the child's name, while 1 and -1 show no name.
			if (dialog[curIndex].talker == 0)
			{
				talkerName = Managers.FamilyData.child.name;
			}
			else if (dialog[curIndex].talker != 1 && dialog[curIndex].talker != -1)
			{
				if (dialog[curIndex].talker == 2)
				{
					if (nMyHoroscope != 0)
					{
						talkerName = DialogDefine.talker[nMyHoroscope].Name;
					}
				}
				else
				{
					DialogDefine.Talker talkerInfo;
					if (DialogDefine.talker.TryGetValue(dialog[curIndex].talker, out talkerInfo))
					{
						talkerName = talkerInfo.Name;
					}
					else if (dialog[curIndex].talker == 60000)
					{
						// Talker 60000 is replaced in the entry by the running event's NPC id, and
						// then that id's name is looked up.
						dialog[curIndex].talker = Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID;
						if (DialogDefine.talker.TryGetValue(dialog[curIndex].talker, out talkerInfo))
						{
							talkerName = talkerInfo.Name;
						}
					}
				}
			}
			UIManager.Inst.ngDialog.SetLabelName(talkerName, dialog[curIndex].datatype);
		}
		if (dialog[curIndex].datatype == DialogDataType.NGUIBG)
		{
			// Empty paths and paths with a trailing slash are skipped; only the last '/' segment
			// names the prefab.
			if (dialog[curIndex].talk == string.Empty)
			{
				NextData();
				return;
			}
			string[] path = dialog[curIndex].talk.Split('/');
			if (path[path.Length - 1] == string.Empty)
			{
				NextData();
				return;
			}
			// The editor loads the prefab synchronously from Resources. Other platforms load it
			// from the Event bundle and finish in funcNGUIBGLoadCompleted. Both paths advance
			// after placing it.
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				float scale = Mathf.Max((float)Screen.height / (float)Screen.width * 16f / 9f, 1f);
				GameObject prefab = Resources.Load("Data/GUI/Event/" + path[path.Length - 1], typeof(GameObject)) as GameObject;
				GameObject background = UnityEngine.Object.Instantiate(prefab) as GameObject;
				background.transform.parent = UIManager.Inst.camTransform;
				background.transform.localScale = new Vector3(scale, scale, 1f);
				ngBGClear();
				NguiBG = background;
				if (bEventNguiBG || (!background.name.Contains("Vacation") && !background.name.Contains("rest") && !background.name.Contains("sanatorium") && !background.name.Contains("runaway")))
				{
					UIManager.SetPanelDepth(background, UIManager.NGType.EventBG);
				}
				if (background.name.Contains("sanatorium") || background.name.Contains("runaway") || background.name.Contains("rest"))
				{
					UIManager.Inst.ngEventFade.EventEnd();
				}
				bEventNguiBG = false;
				if (Managers.FamilyData.dwCurSchedule / 10000 == 3)
				{
					UIManager.Inst.ngEventFade.SceneInfoEnd();
				}
				NextData();
			}
			else
			{
				AssetBundleManager.ObjectLoader.LoadBundleObject("Event", funcNGUIBGLoadCompleted, path[path.Length - 1]);
			}
			return;
		}
		if (dialog[curIndex].datatype == DialogDataType.ShowBG || dialog[curIndex].datatype == DialogDataType.EndingBG || dialog[curIndex].datatype == DialogDataType.FadeIn || dialog[curIndex].datatype == DialogDataType.FadeOut)
		{
			// Update counts this delay down. Only FadeOut entries wait on it; the others advance
			// when their texture arrives.
			fDeley = dialog[curIndex].fDelay;
			string[] bgPath = dialog[curIndex].talk.Split('/');
			if (bgPath[bgPath.Length - 1] == string.Empty)
			{
				NextData();
				return;
			}
			// An image that lives in an atlas is drawn from its sub-rectangle. Otherwise the
			// segment itself names the texture, drawn with the full UV rect 0,0,1,1.
			string atlasName = TableHelper.GetAtlasName(bgPath[bgPath.Length - 1]);
			Rect uv = new Rect(0f, 0f, 1f, 1f);
			if (atlasName == string.Empty)
			{
				atlasName = bgPath[bgPath.Length - 1];
			}
			else
			{
				uv = TableHelper.GetAtlasInfo(bgPath[bgPath.Length - 1], false);
			}

			// Captured before the asynchronous load, because curIndex may point elsewhere by the
			// time the callback runs.
			DialogDataType bgType = dialog[curIndex].datatype;
			AssetBundleManager.ObjectLoader.LoadObject(atlasName + "_png", delegate(object res, object param)
			{
				Texture2D texture = res as Texture2D;
				if (texture != null)
				{
					UIManager.Inst.ngDialog.SetTexBG(texture, uv);
				}
				if (bgType != DialogDataType.FadeOut)
				{
					NextData();
				}
			}, null);
			return;
		}
		if (dialog[curIndex].datatype == DialogDataType.Image)
		{
			if (dialog[curIndex].talk == string.Empty)
			{
				UIManager.Inst.ngDialog.SetTexImage(null);
				NextData();
				return;
			}
			// The literal names resultString1 and resultString2 take the image path from the event
			// script's result strings instead of from talk.
			if (dialog[curIndex].talk == "resultString1" || dialog[curIndex].talk == "resultString2")
			{
				string resultString;
				if (dialog[curIndex].talk == "resultString1")
				{
					resultString = eventScriptParser.m_resultString1;
				}
				else
				{
					resultString = eventScriptParser.m_resultString2;
				}
				string[] imagePath = resultString.Split('/');
				// Paths containing "harvest" load from the Harvest bundle by their last segment;
				// the callback advances even when the bundle is missing.
				if (resultString.Contains("harvest"))
				{
					AssetBundleManager.ObjectLoader.LoadBundleObject("Harvest", delegate(object res, object param)
					{
						ABResource resource = res as ABResource;
						string objectName = param as string;
						if (resource != null)
						{
							UIManager.Inst.ngDialog.SetTexImage(resource.GetObject(objectName) as Texture2D);
						}
						NextData();
					}, imagePath[imagePath.Length - 1]);
				}
				else if (imagePath[imagePath.Length - 1] == string.Empty)
				{
					NextData();
				}
				else
				{
					AssetBundleManager.ObjectLoader.LoadObject(imagePath[imagePath.Length - 1] + "_png", delegate(object res, object param)
					{
						Texture2D texture = res as Texture2D;
						if (texture != null)
						{
							UIManager.Inst.ngDialog.SetTexImage(texture);
						}
						NextData();
					}, null);
				}
			}
			else
			{
				string[] imagePath = dialog[curIndex].talk.Split('/');
				if (imagePath[imagePath.Length - 1] == string.Empty)
				{
					NextData();
				}
				else
				{
					AssetBundleManager.ObjectLoader.LoadObject(imagePath[imagePath.Length - 1] + "_png", delegate(object res, object param)
					{
						Texture2D texture = res as Texture2D;
						if (texture != null)
						{
							UIManager.Inst.ngDialog.SetTexImage(texture);
						}
						NextData();
					}, null);
				}
			}
			return;
		}
		// For a Question whose talk is "Function/Conversation/12,15,20", one id is drawn at
		// random, each equally likely since Random.Range excludes the upper bound. Text, animation
		// and voice then come from the conversation table. Talk is blanked first, so an unknown id
		// leaves an empty question.
		if (dialog[curIndex].datatype == DialogDataType.Question && dialog[curIndex].talk.StartsWith("Function/"))
		{
			string[] function = dialog[curIndex].talk.Split('/');
			dialog[curIndex].talk = string.Empty;
			if (function[1] == "Conversation")
			{
				string[] ids = function[2].Split(',');
				int conversationId = int.Parse(ids[UnityEngine.Random.Range(0, ids.Length)]);
				GameTableStruct.CONVERSATION_TABLE conversation;
				if (Managers.table.m_tbl_Conversation.TryGetValue(conversationId, out conversation))
				{
					// Children aged 15 and above use the 1517 columns.
					if (Managers.FamilyData.child.age >= 15)
					{
						dialog[curIndex].talk = conversation.szText1517;
						dialog[curIndex].szAnimation = conversation.szAnimation1517;
						dialog[curIndex].szVoice = conversation.szSound1517;
					}
					else
					{
						dialog[curIndex].talk = conversation.szText;
						dialog[curIndex].szAnimation = conversation.szAnimation;
						dialog[curIndex].szVoice = conversation.szSound;
					}
				}
			}
		}
		// Command entries. Some advance at once. Others leave the cursor on this entry for the
		// called system to advance: Tutorial, Town, a parsed AddDays, Festival events reported as
		// handled, and the GameRoom and MonthlyEnd commands further down.
		if (dialog[curIndex].datatype == DialogDataType.Function)
		{
			if (dialog[curIndex].talk.StartsWith("Condition"))
			{
				// For "Condition+expr", the part after the first '+' is parsed.
				string[] condition = dialog[curIndex].talk.Split('+');
				eventScriptParser.Parsing(condition[1]);
				NextData();
				return;
			}
			if (dialog[curIndex].talk.StartsWith("Event/"))
			{
				eventDialog.SetDialog(dialog[curIndex].talk);
				// While paused, the cursor stays put so the event system can resume the dialog
				// later.
				if (!dialogPause && !dialogPauseAndShow)
				{
					NextData();
				}
				return;
			}
			if (dialog[curIndex].talk.StartsWith("Battle/"))
			{
				eventDialog.SetBattleDialog(dialog[curIndex].talk);
				NextData();
				return;
			}
			if (dialog[curIndex].talk == "dietcost")
			{
				Component component = Managers.Procedure.CurrentComponent;
				string stateName = Managers.Procedure.CurrentStateType.Name;
				// Diet cost is charged through whichever of the two states is current; in any
				// other state the entry just advances.
				if (stateName == "GameRoom")
				{
					((GameRoom)(object)component).funcDietCost();
				}
				else if (stateName == "GameSchedule")
				{
					((GameSchedule)(object)component).funcDietCost();
				}
				NextData();
				return;
			}
			if (dialog[curIndex].talk == "EventFadeStart")
			{
				NextData();
				return;
			}
			if (dialog[curIndex].talk == "EventFadeEnd")
			{
				NextData();
				return;
			}
			if (dialog[curIndex].talk == "HideEntity")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (component != null && Managers.Procedure.CurrentStateType == typeof(GameSchedule))
				{
					((GameSchedule)(object)component).activeSchedule.ActiveEntity(false);
				}
				NextData();
				return;
			}
			// The remaining commands are '/'-separated. For example, "BGM/StartBGM/name" starts
			// the event music name and "BGM/EndBGM/name" stops it.
			string[] args = dialog[curIndex].talk.Split('/');
			if (args[0] == "BGM")
			{
				if (args[1] == "StartBGM")
				{
					Managers.Audio.ChangeEventSnd(args[2], true);
					NextData();
					return;
				}
				if (args[1] == "EndBGM")
				{
					Managers.Audio.ChangeEventSnd(args[2], false);
					NextData();
					return;
				}
			}
			if (args[0] == "Conversation")
			{
				if ((bool)UIManager.Inst.ngStatus && (bool)UIManager.Inst.ngStatus.conversationBubble)
				{
					UIManager.Inst.ngStatus.conversationBubble.FunctionString(args[1]);
				}
				NextData();
				return;
			}
			if (args[0] == "Tutorial")
			{
				if ((bool)UIManager.Inst.ngTutorial)
				{
					UIManager.Inst.ngTutorial.SetDialog(dialog[curIndex].talk);
				}
				return;
			}
			if (args[0] == "AttentionUI")
			{
				if (!dialogPause && !dialogPauseAndShow)
				{
					NextData();
				}
				return;
			}
			if (args[0] == "AddDays")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (component != null && Managers.Procedure.CurrentStateType == typeof(GameSchedule))
				{
					int days = 0;
					// A parsed day count hands control to the schedule without advancing; an
					// unparsable one just advances.
					if (int.TryParse(args[1], out days))
					{
						((GameSchedule)(object)component).AddScheduleDays(days);
					}
					else
					{
						NextData();
					}
				}
				return;
			}
			if (args[0] == "Town")
			{
				if ((bool)UIManager.Inst.ngTownMenu)
				{
					UIManager.Inst.ngTownMenu.SetTownDialog(args);
				}
				return;
			}
			// When the current state has a GameSchedule, every remaining command is handled here
			// and the method returns.
			GameSchedule gameSchedule = (GameSchedule)Managers.Procedure.CurrentState.GetComponent(typeof(GameSchedule));
			if ((bool)gameSchedule)
			{
				string[] parts = dialog[curIndex].talk.Split('/');
				// "schedule/..." commands go to the schedule dialog, which takes over advancing.
				if (parts[0].ToLower() == "schedule")
				{
					Managers.scheduleDialog.SetScheduleDialog(args);
				}
				else
				{
					// Keywords are matched by substring in this order, so "EduSuccess" reaches
					// funcSuccess alone. It never gets to the later "success" branch, which also
					// moves the date and accrues.
					if (dialog[curIndex].talk.ToLower().Contains("schedulestart"))
					{
						gameSchedule.funcStart();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("scheduleend"))
					{
						gameSchedule.funcEnd();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("nextday"))
					{
						gameSchedule.funcNextDay();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("edusuccess"))
					{
						gameSchedule.funcSuccess();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("edufail"))
					{
						gameSchedule.funcFail();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("success"))
					{
						gameSchedule.funcNextDate(0);
						gameSchedule.funcSuccess();
						gameSchedule.funcDailyAccrue(0);
					}
					else if (dialog[curIndex].talk.ToLower().Contains("failure"))
					{
						gameSchedule.funcNextDate(0);
						gameSchedule.funcFail();
						gameSchedule.funcDailyAccrue(0);
					}
					else if (dialog[curIndex].talk.ToLower().Contains("nextedu"))
					{
						gameSchedule.funcNextDate(0);
						gameSchedule.funcDailyAccrue(0);
						gameSchedule.funcEdu();
					}
					else if (dialog[curIndex].talk.ToLower().Contains("sunday"))
					{
						gameSchedule.funcNextDate(0);
						gameSchedule.funcSunday();
					}
					NextData();
				}
				return;
			}
			// Without a GameSchedule, a schedule command with no acting power starts
			// No_ActingPower, which is queued because a dialog is running.
			if (args[0].ToLower() == "schedule")
			{
				if (NGStatus.ActingPower == 0)
				{
					SetDialog("No_ActingPower");
				}
			}
			else if (args[0] == "Festival")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (component != null)
				{
					bool handled = false;
					// Only "Festival/event/name" goes to the festival UI. A true result means that
					// UI takes over advancing; anything else advances here.
					if (args[1] == "event")
					{
						string stateName = Managers.Procedure.CurrentStateType.Name;
						if (stateName == "GameRoom")
						{
							handled = ((GameRoom)(object)component).uiFestival.funcFestivalEvent(args[2]);
						}
						else if (stateName == "GameFestival")
						{
							handled = ((GameFestival)(object)component).uiFestival.funcFestivalEvent(args[2]);
						}
					}
					if (handled)
					{
						return;
					}
				}
				NextData();
				return;
			}
			else if (args[0] == "Ending")
			{
				UIManager.Inst.bEndingSequences = true;
				Component component = Managers.Procedure.CurrentComponent;
				if ((bool)(GameRoom)(object)component)
				{
					((GameRoom)(object)component).SetEndingDialog(args);
				}
			}
			else if (args[0] == "Communion")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if ((bool)(GameRoom)(object)component)
				{
					((GameRoom)(object)component).sendCommunicationGirl(args[1]);
				}
			}
			else if (args[0] == "Cuve")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if ((bool)(GameRoom)(object)component)
				{
					((GameRoom)(object)component).sendCommunicationCuve(args);
				}
			}
			else if (args[0] == "Personal")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (Managers.Procedure.CurrentStateType.Name == "GameRoom")
				{
					((GameRoom)(object)component).sendManConnection(args);
				}
			}
			else if (args[0] == "Love")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (Managers.Procedure.CurrentStateType.Name == "GameRoom")
				{
					((GameRoom)(object)component).sendLove(args);
				}
			}
			else if (args[0] == "Salary")
			{
				Component component = Managers.Procedure.CurrentComponent;
				if (Managers.Procedure.CurrentStateType.Name == "GameRoom")
				{
					((GameRoom)(object)component).sendSalary(args);
				}
			}
			else if (args[0] == "MonthlyEnd")
			{
				// Monthly-end steps run only on the first day of a month when MonthData has a key;
				// otherwise they are skipped.
				if (!MonthData.HasKey() || Managers.FamilyData.child.curDate.Day != 1)
				{
					NextData();
					return;
				}
				switch (args[1])
				{
				case "Reward":
					if (UIManager.Inst.ngRewardBox != null)
					{
						UIManager.Inst.ngRewardBox.RewardRequest(true);
					}
					break;
				case "Result":
					if (UIManager.Inst.ngMonthlyResult != null)
					{
						UIManager.Inst.ngMonthlyResult.Show(true);
					}
					break;
				}
			}
		}
		// Earlier branches may have advanced or ended the conversation, so the cursor is checked
		// again before reading.
		if (dialog.Count < curIndex + 1)
		{
			return;
		}
		if (dialog[curIndex].datatype == DialogDataType.RewardBox)
		{
			// Advances through funcResultOk once the reward window is confirmed.
			EventScript.ShowEventReward(funcResultOk);
			return;
		}
		if (dialog[curIndex].datatype == DialogDataType.Scene)
		{
			// Both "room" and "town" load MyRoom and switch to GameRoom.
			if (dialog[curIndex].talk == "room")
			{
				AssetBundleManager.Instance.LoadScene("MyRoom");
				Managers.Procedure.SetState(typeof(GameRoom));
			}
			else if (dialog[curIndex].talk == "town")
			{
				AssetBundleManager.Instance.LoadScene("MyRoom");
				Managers.Procedure.SetState(typeof(GameRoom));
			}
			else if (dialog[curIndex].talk == "trainingend")
			{
				// Ending training resets the camera flags and the player's controller, clears
				// events and UI, and reports the end to the server with type 0. It then either
				// starts the next schedule or forces a return home.
				GameField.bGameBattleSceneChange = false;
				GameFieldBattle.bGameBattleCameraMove = true;
				EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
				if (entityMySelf != null)
				{
					if (EntityMyself.bAutoSchedule)
					{
						entityMySelf.AutoScheduleEnd();
					}
					entityMySelf.MySelfState = EntityMyself.ControllerState.none;
				}
				Managers.eventMgr.ClearAll();
				sendPck_BattleTrainingEnd trainingEnd = new sendPck_BattleTrainingEnd();
				trainingEnd.byType = 0;
				Managers.Packet.sendScheduleBattleTrainingEnd(trainingEnd);
				EventMgr.AllClearUI();
				Managers.FamilyData.ScheduleEndCheck();
				if (Managers.FamilyData.IsNextSchedule())
				{
					Managers.FamilyData.ReturnHome();
					Managers.FamilyData.DoNextSchedule();
				}
				else
				{
					Managers.FamilyData.ForceReturnHome();
				}
			}
			NextData();
			return;
		}
		// Message, MessageDecoB, Delay and SpeechDelay take their time from fDelay. Update counts
		// it down for all of them except MessageDecoB, which advances by click.
		if (dialog[curIndex].datatype == DialogDataType.Message || dialog[curIndex].datatype == DialogDataType.MessageDecoB || dialog[curIndex].datatype == DialogDataType.Delay || dialog[curIndex].datatype == DialogDataType.SpeechDelay)
		{
			fDeley = dialog[curIndex].fDelay;
		}
		if (dialog[curIndex].datatype == DialogDataType.Link)
		{
			NextData();
			return;
		}
		if (dialog[curIndex].datatype == DialogDataType.SpeechTbl)
		{
			// A numeric talk found in the speech table turns the entry into a plain Speech with
			// that row's text, face animation and voice. Otherwise the entry stays SpeechTbl and
			// shows no text.
			int speechId = 0;
			if (int.TryParse(dialog[curIndex].talk, out speechId) && Managers.table.m_tbl_Speech.ContainsKey(speechId))
			{
				dialog[curIndex].datatype = DialogDataType.Speech;
				dialog[curIndex].talk = Managers.table.m_tbl_Speech[speechId].szText;
				dialog[curIndex].szAnimation = Managers.table.m_tbl_Speech[speechId].szFaceAni;
				dialog[curIndex].szVoice = Managers.table.m_tbl_Speech[speechId].szVoice;
			}
		}
		if (dialog[curIndex].datatype == DialogDataType.Speech || dialog[curIndex].datatype == DialogDataType.SpeechLarge || dialog[curIndex].datatype == DialogDataType.Question || dialog[curIndex].datatype == DialogDataType.SpeechDelay || dialog[curIndex].datatype == DialogDataType.Message || dialog[curIndex].datatype == DialogDataType.MessageDecoB || dialog[curIndex].datatype == DialogDataType.SpeechLetter)
		{
			// Placeholders are filled in this order: the result strings, {0} with the child name,
			// {1} with the parent name and {f0}/{f1}. SetSubString then fills {2} to {9} across
			// the whole list, and a postposition pass adjusts this entry last.
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{resultString1}", eventScriptParser.m_resultString1);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{resultString2}", eventScriptParser.m_resultString2);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{0}", Managers.FamilyData.child.name);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{1}", Managers.FamilyData.parent.name);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{f0}", resultName);
			dialog[curIndex].talk = dialog[curIndex].talk.Replace("{f1}", resultItem);
			SetSubString(dialog);
			UICommon.Postposition(ref dialog[curIndex].talk);
			if (dialog[curIndex].datatype == DialogDataType.SpeechLetter)
			{
				// Each ". " becomes a blank line before typing starts.
				dialog[curIndex].talk = dialog[curIndex].talk.Replace(". ", ".\n\n");
			}
			switch (dialog[curIndex].datatype)
			{
			case DialogDataType.Message:
				UIManager.Inst.ngChatting.SysMessage(dialog[curIndex].talk);
				break;
			case DialogDataType.Question:
				UIManager.Inst.ngDialog.SetLabelTalk(dialog[curIndex].talk);
				break;
			case DialogDataType.Speech:
				UIManager.Inst.ngDialog.SetLabelTalk(dialog[curIndex].talk);
				break;
			case DialogDataType.SpeechLarge:
				UIManager.Inst.ngDialog.SetLabelTalkLarge(dialog[curIndex].talk);
				break;
			case DialogDataType.SpeechDelay:
				UIManager.Inst.ngDialog.SetLabelTalk(dialog[curIndex].talk);
				break;
			case DialogDataType.MessageDecoB:
				UIManager.Inst.ngDialog.SetLabelDecoB(dialog[curIndex].talk);
				break;
			}
			if (dialog[curIndex].talker == 60000)
			{
				dialog[curIndex].talker = Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID;
			}
			if (dialog[curIndex].szAnimation != string.Empty && dialog[curIndex].szAnimation != null)
			{
				faceTexture.PlayAnimation(dialog[curIndex].talker, dialog[curIndex].szAnimation);
			}
			if (dialog[curIndex].szVoice != string.Empty)
			{
				bool bSkipVoice = false;
				// The voice is dropped for dialog types containing edu_dance while tutorial 10 is
				// unfinished; the emptied voice makes Update use the three-second timeout.
				if (dialog[curIndex].szDialogType != null && dialog[curIndex].szDialogType.ToLower().Contains("edu_dance") && !Managers.FamilyData.IsTutorial(10))
				{
					dialog[curIndex].szVoice = string.Empty;
					bSkipVoice = true;
				}
				if (!bSkipVoice)
				{
					Managers.Audio.StopVoice();
					if (dialog[curIndex].szVoice.Contains("SoundTest"))
					{
						Managers.Audio.PlayVoice(dialog[curIndex].szVoice);
					}
					else
					{
						// Variants are separated by '|' and chosen by the script's RAND_VALUE,
						// clamped into range. For "a|b|c", a value of 5 picks c and -1 picks a.
						string[] voices = dialog[curIndex].szVoice.Split('|');
						int voiceIndex = Mathf.Clamp(eventScriptParser.RAND_VALUE, 0, voices.Length - 1);
						Managers.Audio.PlayVoice(dialog[curIndex].talker, voices[voiceIndex]);
					}
				}
			}
		}
		// Reset for every entry, including commands that did not advance, so typing, answer and
		// auto-skip start fresh.
		text = string.Empty;
		answer = -1;
		fAutoSkipDelay = 0f;
		// A single-answer question is preanswered, so one click moves past it.
		if (dialog[curIndex].datatype == DialogDataType.Question && dialog[curIndex].answers.Count == 1)
		{
			answer = 0;
		}
	}

	/// <summary>
	/// Finishes the conversation: clears face morphs, runs the end callback once, removes the
	/// background texture and notifies the event script. Callers deactivate separately.
	/// </summary>
	public void EndDialog()
	{
		faceTexture.ClearEntityMorph();
		if (OnDialogEnd != null)
		{
			OnDialogEnd();
			OnDialogEnd = null;
		}
		UIManager.Inst.ngDialog.SetTexBG(null);
		EventScript.DialogEnd();
	}

	public void SetDialogEndFunc(OnEndCallback func)
	{
		OnDialogEnd = func;
	}

	public Dialog GetDialog()
	{
		return dialog[curIndex];
	}

	/// <summary>
	/// Resolves a dialog type chosen by an answer. When it qualifies, its entries go after the
	/// current one and NextData advances. Otherwise the current entry becomes a Function command
	/// built from the chosen answer's type and runs in place.
	/// </summary>
	public void InsertData(string strDialogType)
	{
		if (strDialogType != "None " || dialog[curIndex].answers[answer].type == "None")
		{
			dialog.InsertRange(curIndex + 1, DialogDefine.GetData(strDialogType));
			NextData();
		}
		else
		{
			dialog[curIndex].datatype = DialogDataType.Function;
			dialog[curIndex].talk = dialog[curIndex].answers[answer].type;
			ClearData();
		}
	}

	/// <summary>
	/// The entry is placed right after the cursor and becomes current only after NextData or a
	/// manual increment.
	/// </summary>
	public void InsertData(Dialog data)
	{
		dialog.Insert(curIndex + 1, data);
	}

	public void InsertData(List<Dialog> data)
	{
		dialog.InsertRange(curIndex + 1, data);
	}

	/// <summary>
	/// Appends at the end of the running list without moving the cursor.
	/// </summary>
	public void AddDialog(List<Dialog> data)
	{
		dialog.AddRange(data);
	}

	public void AddDialog(string type)
	{
		List<Dialog> data = DialogDefine.GetData(type);
		AddDialog(data);
	}

	/// <summary>
	/// Fills {2} to {9} in every entry of the list, not just the current one. For each key, entries
	/// are scanned in order, and most rules stop the scan after one replacement, so later entries
	/// keep that key until a later call.
	/// </summary>
	private void SetSubString(List<Dialog> listDialog)
	{
		string key = string.Empty;
		string replacement = string.Empty;
		int maxIndex = 10;
		for (int i = 2; i < maxIndex; i++)
		{
			key = "{" + i + "}";
			for (int j = 0; j < listDialog.Count; j++)
			{
				replacement = string.Empty;
				if (listDialog[j] == null || listDialog[j].talk == null || !listDialog[j].talk.Contains(key))
				{
					continue;
				}
				// Text containing string 19 gets the birth month for {2} and the birth day for
				// {3}; a child born on 3 May gets 5 and 3. {3} ends the scan, {2} does not.
				if (listDialog[j].talk.Contains(StringDefine.Get(19)))
				{
					if (i == 2)
					{
						replacement = Managers.FamilyData.child.birthday.Month.ToString();
						listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					}
					else if (i == 3)
					{
						replacement = Managers.FamilyData.child.birthday.Day.ToString();
						listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
						break;
					}
					continue;
				}
				// In the two wedding dialogs, the key gets the text built by GetHusbandString.
				if (listDialog[j].szDialogType.Contains("Wedding005_start") || listDialog[j].szDialogType.Contains("Wedding006_start"))
				{
					replacement = GetHusbandString();
					listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					break;
				}
				if (listDialog[j].talk.Contains(StringDefine.Get(8005)))
				{
					replacement = CommunicationHelper.GetPocketMoney().ToString();
					listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					break;
				}
				if (listDialog[j].szDialogType.Contains("Event_Town_Church_success"))
				{
					replacement = NGTownMenu.CHURCH_STAT.ToString();
					listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					break;
				}
				// Text containing this literal saves the child's Disease value under the Hospital
				// preference and shows twice that value. A Disease of 150 shows 300 and saves
				// "150", which the hospital-success dialog later shows and then clears.
				if (listDialog[j].talk.Contains("치료비용"))
				{
					PlayerPrefs.SetString("Hospital", Managers.FamilyData.child.Disease.ToString());
					PlayerPrefs.Save();
					replacement = (Managers.FamilyData.child.Disease * 2).ToString();
					listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					break;
				}
				if (listDialog[j].szDialogType.Contains("Event_Town_Hospital_success"))
				{
					replacement = PlayerPrefs.GetString("Hospital");
					PlayerPrefs.SetString("Hospital", string.Empty);
					listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					break;
				}
				// Horoscope dialogs fill {4} with the target ending's guide name and {5} with the
				// reached ending's name; a missing row gives an empty string.
				if (listDialog[j].szDialogType.Contains("Horoscope"))
				{
					if (i == 4)
					{
						GameTableStruct.HELPGUIDE_TABLE helpGuide;
						if (Managers.table.m_tbl_HelpGuide.TryGetValue(Managers.FamilyData.child.targetEndingid, out helpGuide))
						{
							replacement = helpGuide.szName;
						}
						listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
					}
					else if (i == 5)
					{
						GameTableStruct.PMO_ENDING_TABLE ending = null;
						if (Managers.table.m_tbl_Ending.TryGetValue(Managers.FamilyData.child.endingid, out ending))
						{
							replacement = ending.szName;
						}
						listDialog[j].talk = listDialog[j].talk.Replace(key, replacement);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a space-separated phrase from three parts: the star-sign text, the text for the
	/// highest of three abilities, and the blood-type text. Each part is followed by a space, so
	/// the result ends with one, and missing table rows are left out.
	/// </summary>
	private string GetHusbandString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		string separator = " ";
		GameTableStruct.CREATE_STARSIGN_TABLE starSign = null;
		GameTableStruct.BLOODTYPE_TABLE bloodType = null;
		int key = Managers.FamilyData.child.horoscope;
		if (Managers.table.m_tbl_BirthStar.TryGetValue(key, out starSign))
		{
			stringBuilder.Append(starSign.szMent);
			stringBuilder.Append(separator);
		}
		// Abilities are narrowed to short before they are compared.
		int intelligence = (short)Managers.FamilyData.child.ability.GetAbility(17);
		int agility = (short)Managers.FamilyData.child.ability.GetAbility(18);
		int creativity = (short)Managers.FamilyData.child.ability.GetAbility(26);
		int max = Mathf.Max(intelligence, agility, creativity);
		// Ties go to the first in the order intelligence, agility, creativity, so 40, 55, 55 picks
		// the agility text.
		if (max == intelligence)
		{
			stringBuilder.Append(StringDefine.Get(7001));
		}
		else if (max == agility)
		{
			stringBuilder.Append(StringDefine.Get(7002));
		}
		else if (max == creativity)
		{
			stringBuilder.Append(StringDefine.Get(7003));
		}
		stringBuilder.Append(separator);
		key = Managers.FamilyData.child.blood;
		if (Managers.table.m_tbl_BloodType.TryGetValue(key, out bloodType))
		{
			stringBuilder.Append(bloodType.szMent);
			stringBuilder.Append(separator);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Replaces the cached festival speech rows with those of the given type; the Get and Insert
	/// speech helpers read only this cache.
	/// </summary>
	public void LoadSpeech(int type)
	{
		speechList.Clear();
		foreach (GameTableStruct.FESTIVALSPEECH_TABLE speech in Managers.table.m_tbl_FestivalSpeech.Values)
		{
			if (speech.byType == type)
			{
				speechList.Add(new FestivalSpeech(speech.wNpcID, speech.szSpeechType, speech.szText, speech.szFaceAni, speech.szVoice));
			}
		}
	}

	/// <summary>
	/// Returns a random text from the rows matching the NPC id and speech type, with {f0}/{f1}
	/// filled, and records the chosen row. No match returns an empty string and keeps the old
	/// index.
	/// </summary>
	public string GetSpeech(int id, string szType)
	{
		List<string> list = new List<string>();
		foreach (FestivalSpeech speech in speechList)
		{
			if (speech.wNpcID == id && speech.szSpeechType == szType)
			{
				list.Add(speech.szText);
			}
		}
		if (list.Count == 0)
		{
			Managers.DebugLog("GetSpeech npcID: " + id);
			return string.Empty;
		}
		nRandomFestivalSpeech = UnityEngine.Random.Range(0, list.Count);
		Managers.DebugLog("strList.Count: " + list.Count + "idx: " + nRandomFestivalSpeech);
		list[nRandomFestivalSpeech] = list[nRandomFestivalSpeech].Replace("{f0}", resultName);
		list[nRandomFestivalSpeech] = list[nRandomFestivalSpeech].Replace("{f1}", resultItem);
		return list[nRandomFestivalSpeech];
	}

	/// <summary>
	/// Returns the animation of the row chosen by the last GetSpeech call, or an empty string when
	/// nothing matches.
	/// </summary>
	private string GetSpeechAnimation(int id, string szType)
	{
		List<string> list = new List<string>();
		foreach (FestivalSpeech speech in speechList)
		{
			if (speech.wNpcID == id && speech.szSpeechType == szType)
			{
				list.Add(speech.szAnimation);
			}
		}
		if (list.Count == 0 || list.Count < nRandomFestivalSpeech)
		{
			Managers.DebugLog("GetSpeechAnimation npcID: " + id);
			return string.Empty;
		}
		return list[nRandomFestivalSpeech];
	}

	/// <summary>
	/// Returns the voice of the row chosen by the last GetSpeech call, or an empty string when
	/// nothing matches.
	/// </summary>
	private string GetSpeechVoice(int id, string szType)
	{
		List<string> list = new List<string>();
		foreach (FestivalSpeech speech in speechList)
		{
			if (speech.wNpcID == id && speech.szSpeechType == szType)
			{
				list.Add(speech.szVoice);
			}
		}
		if (list.Count == 0 || list.Count < nRandomFestivalSpeech)
		{
			Managers.DebugLog("GetSpeechAnimation npcID: " + id);
			return string.Empty;
		}
		return list[nRandomFestivalSpeech];
	}

	/// <summary>
	/// Like GetSpeech but picks a fixed row, wrapping an index past the end by subtracting the
	/// count. With 3 matches, index 7 becomes 4 and then 1.
	/// </summary>
	public string GetSpeechIdx(int id, string szType, int index)
	{
		List<string> list = new List<string>();
		foreach (FestivalSpeech speech in speechList)
		{
			if (speech.wNpcID == id && speech.szSpeechType == szType)
			{
				list.Add(speech.szText);
			}
		}
		if (list.Count == 0)
		{
			Managers.DebugLog("GetSpeech npcID: " + id);
			return string.Empty;
		}
		while (list.Count <= index)
		{
			index -= list.Count;
		}
		Managers.DebugLog("strList.Count: " + list.Count + "idx: " + index);
		list[index] = list[index].Replace("{f0}", resultName);
		list[index] = list[index].Replace("{f1}", resultItem);
		return list[index];
	}

	public void InsertSpeech(int id, string szType)
	{
		InsertSpeech(id, szType, false);
	}

	/// <summary>
	/// Builds a Speech entry from a random matching festival row and places it after the cursor.
	/// With bIncrementIndex it becomes current and is prepared at once; otherwise it shows after
	/// the next advance.
	/// </summary>
	public void InsertSpeech(int id, string szType, bool bIncrementIndex)
	{
		// Order matters: GetSpeech picks the row that the animation and voice calls then reuse.
		string speech = GetSpeech(id, szType);
		string speechAnimation = GetSpeechAnimation(id, szType);
		string speechVoice = GetSpeechVoice(id, szType);
		Managers.DebugLog("InsertSpeech: " + speech + "  DialogDataType : " + dialog[curIndex].datatype + "  curIndex: " + curIndex + "  szType: " + szType);
		Dialog data = new Dialog(id, DialogDataType.Speech, speech, 0f, speechAnimation, speechVoice);
		InsertData(data);
		setFace(id);
		text = string.Empty;
		if (bIncrementIndex)
		{
			curIndex++;
			ClearData();
		}
	}

	public void InsertSpeechStr(int id, string data)
	{
		InsertSpeechStr(id, data, false);
	}

	/// <summary>
	/// Same as InsertSpeech, but for a given text with no animation or voice.
	/// </summary>
	public void InsertSpeechStr(int id, string data, bool bIncrementIndex)
	{
		Dialog speechData = new Dialog(id, DialogDataType.Speech, data, 0f);
		InsertData(speechData);
		setFace(id);
		text = string.Empty;
		if (bIncrementIndex)
		{
			curIndex++;
			ClearData();
		}
	}

	public void InsertLink(int id, string szType)
	{
		InsertLink(id, szType, true);
	}

	/// <summary>
	/// Creates a Link entry whose talk is a dialog type. By default it goes after the cursor; with
	/// bInsert false it is appended at the end. NextData later expands it.
	/// </summary>
	public void InsertLink(int id, string szType, bool bInsert)
	{
		Dialog data = new Dialog(id, DialogDataType.Link, szType, 0f);
		if (bInsert)
		{
			InsertData(data);
		}
		else
		{
			dialog.Add(data);
		}
	}

	/// <summary>
	/// Inserts a festival question after the cursor and makes it current. Answer labels and their
	/// functions are split on '|' and paired by position, so szfuncAnswer needs at least as many
	/// parts as szlistAnswer.
	/// </summary>
	public void InsertQuestion(int id, string szType, string szlistAnswer, string szfuncAnswer)
	{
		// Arguments are evaluated left to right, so GetSpeech sets the row before the animation
		// and voice calls.
		Dialog question = new Dialog(id, DialogDataType.Question, GetSpeech(id, szType), 0f, GetSpeechAnimation(id, szType), GetSpeechVoice(id, szType));
		string[] answerTexts = szlistAnswer.Split('|');
		string[] answerFuncs = szfuncAnswer.Split('|');
		for (int i = 0; i < answerTexts.Length; i++)
		{
			question.answers.Add(new Dialog.Answer(answerTexts[i], answerFuncs[i]));
		}
		InsertData(question);
		setFace(id);
		curIndex++;
		ClearData();
	}

	public void setFace(int id)
	{
		if (!dicFace.ContainsKey(id) && DialogDefine.talker.ContainsKey(id))
		{
			string faceFile = DialogDefine.talker[id].Face + "_png";
			addFace(id, faceFile);
		}
	}

	/// <summary>
	/// Starts an asynchronous face load unless one for the file is already in flight. Ids 10069 to
	/// 10080 load the _00_01 variant and skip the cache and talker checks; other ids load only when
	/// uncached and known.
	/// </summary>
	private void addFace(int id, string strFile)
	{
		if (id > 10068 && id < 10081)
		{
			strFile = strFile.Replace("_00_00", "_00_01");
			if (!AssetBundleManager.ObjectLoader.IsLoadingObject(strFile))
			{
				AssetBundleManager.ObjectLoader.LoadObject(strFile, funcCompletedFaceLoad, id);
			}
		}
		else if (!dicFace.ContainsKey(id) && DialogDefine.talker.ContainsKey(id) && !AssetBundleManager.ObjectLoader.IsLoadingObject(strFile))
		{
			AssetBundleManager.ObjectLoader.LoadObject(strFile, funcCompletedFaceLoad, id);
		}
	}

	/// <summary>
	/// Stores a loaded face under its talker id; a duplicate or failed load leaves the cache as it
	/// is.
	/// </summary>
	private void funcCompletedFaceLoad(object res, object param)
	{
		int id = (int)param;
		Texture2D texture2D = res as Texture2D;
		if (texture2D != null && !dicFace.ContainsKey(id))
		{
			dicFace.Add(id, texture2D);
		}
	}

	public void funcResultOk()
	{
		NextData();
	}

	/// <summary>
	/// Dropping the voice makes Update fall back to the three-second timeout for this entry.
	/// </summary>
	public void ErrorVoice()
	{
		dialog[curIndex].szVoice = string.Empty;
	}

	/// <summary>
	/// Advances and reports whether the cursor is now past the last entry; if so, the dialog is
	/// deactivated and ended.
	/// </summary>
	public bool NextAndEnd()
	{
		NextData();
		if (dialog.Count <= curIndex)
		{
			active = false;
			EndDialog();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Speaking, question and decorated-message entries advance on click unless forceWait is set. A
	/// SpeechLetter that is still typing is completed by the first click, and only a second click
	/// advances. Other types ignore clicks.
	/// </summary>
	public void OnClickScreen()
	{
		switch (dialog[curIndex].datatype)
		{
		case DialogDataType.Speech:
		case DialogDataType.SpeechLarge:
		case DialogDataType.Question:
		case DialogDataType.MessageDecoB:
			if (!forceWait)
			{
				NextAndEnd();
			}
			break;
		case DialogDataType.SpeechLetter:
			if (text.Length != dialog[curIndex].talk.Length)
			{
				text = dialog[curIndex].talk;
			}
			else if (!forceWait)
			{
				NextAndEnd();
			}
			break;
		}
	}

	/// <summary>
	/// Same as a click, but ignored when no entry is current.
	/// </summary>
	public void CompleteTalk()
	{
		if (dialog.Count <= curIndex)
		{
			return;
		}
		OnClickScreen();
	}
}
