/*
 * Drives a character-view overlay with hold-to-rotate buttons, zoom steps, screenshot capture and
 * shortcuts into the furniture, customizing and emotion screens. Update polls the two rotator
 * buttons every frame and turns the current GameRoom or GameHouse character; in any other state it
 * hides the overlay. SetActive is a once-per-frame toggle that also swaps the surrounding HUD
 * (status, chat, room or friend menus) to the opposite visibility. OnCapture hides the panel, sets
 * bScreenshot so rotation stops, and starts TakeScreenShot, which restores the panel when done.
 * The static ConAnimation.nZoom is shared across these methods and decides which zoom button is
 * visible.
 */
using UnityEngine;
using System.Collections;

public class NGEmotion : MonoBehaviour
{
	public GameObject panel;
	public GameObject rotator1;
	public GameObject rotator2;


	public GameObject zoomPlus;
	public GameObject zoomMinus;

	public GameObject goGroup;
	public GameObject goCapture;

	public GameObject goEmotion;
	public GameObject goCustomizing;

	public GameObject goClearUI;

	/// <summary>
	/// True from OnCapture until TakeScreenShot or ScreenShotImgDelete finishes; while set, Update
	/// returns before polling the rotators.
	/// </summary>
	private bool bScreenshot;

	//UI 
	private bool bShowUI = true;
	/// <summary>
	/// When true, SetActive returns at once, so the overlay cannot be toggled through it; only
	/// DisableShowUI changes this.
	/// </summary>
	private bool bDisableShowUI = false;

	/// <summary>
	/// These capture paths are kept as fields so ScreenShotImgDelete can find the file the last
	/// capture moved.
	/// </summary>
	string szFilename= string.Empty;
	string szPathFile= string.Empty;
	string szFullPath= string.Empty;
	string szFullPathFile= string.Empty;

	private UIButtonScale uiButtonScaleRotator1;
	private UIButtonScale uiButtonScaleRotator2;

	/// <summary>
	/// Time.time of the last accepted SetActive call; a second call in the same frame is dropped,
	/// so two callers in one frame cannot toggle twice.
	/// </summary>
	float fActiveTime = 0f;

	void Start()
	{
		// SetActive toggles rather than sets, and Start only runs on an active object, so a call
		// here that passes its guards hides the overlay.
		SetActive(false);

		// Cached so Update can compare each button's pressed scale against its transform's live
		// scale.
		uiButtonScaleRotator1 = rotator1.GetComponent<UIButtonScale>();
		uiButtonScaleRotator2 = rotator2.GetComponent<UIButtonScale>();

	}

	void Update()
	{
		if( bScreenshot )
			return;

		int nRotate = 0;
		// A button counts as held only while its local scale equals its pressed scale exactly;
		// rotator1 gives +1, rotator2 gives -1, and rotator1 wins if both match.
		if( uiButtonScaleRotator1.pressed == rotator1.transform.localScale) {
			nRotate = 1;
		}
		else if( uiButtonScaleRotator2.pressed == rotator2.transform.localScale) {
			nRotate = -1;
		}

		if (Managers.Procedure.CurrentStateType == typeof(GameRoom))
		{
			// The per-frame angle is nRotate * deltaTime * Rad2Deg * 1.5; at 60 fps that is 1/60 *
			// 57.3 * 1.5 ≈ 1.43 per frame, about 86 per second.
			if( nRotate != 0 )
				((GameRoom)Managers.Procedure.CurrentComponent).conAnimation.CharacterRotate(nRotate * Time.deltaTime * Mathf.Rad2Deg * 1.5f);
		}
		else if(Managers.Procedure.CurrentStateType == typeof(GameHouse))
		{
			if( nRotate != 0 ) 
				((GameHouse)Managers.Procedure.CurrentComponent).conAnimation.CharacterRotate(nRotate * Time.deltaTime * Mathf.Rad2Deg * 1.5f);
		}
		else
		{
			// Update only runs while the object is active, so this toggle hides the overlay once
			// the state is neither room type.
			SetActive( false );
		}
	}

	public void SetActive( bool bActive )
	{
		if( fActiveTime == Time.time )
			return;

		if( bDisableShowUI )
			return;

		fActiveTime = Time.time;

		bShowUI = true;

		goGroup.SetActive( bShowUI );

		// The argument is replaced by the inverse of the current state, so every call that gets
		// past the guards flips visibility whatever value the caller passed.
		bActive = !gameObject.activeSelf;

		UIManager.Inst.ngChangingAppearance.HideClick();

		if( gameObject.activeSelf != bActive) {
			gameObject.SetActive( bActive );
			panel.SetActive( true );

			if(Camera.main)
			{
				if( Camera.main.nearClipPlane != 0.1f )
					Camera.main.nearClipPlane = 0.1f;
			}

			if( Managers.Procedure != null )
			{
				if(Managers.Procedure.CurrentStateType==typeof(GameHouse))
				{
					// Plus is shown only at zoom 0 and minus only at 1 or 2, matching the limits
					// OnZoomPlus and OnZoomMinus clamp to.
					zoomPlus.SetActive( ConAnimation.nZoom == 0 );
					zoomMinus.SetActive( ConAnimation.nZoom == 1 || ConAnimation.nZoom == 2 );

					((GameHouse)Managers.Procedure.CurrentComponent).conAnimation.CharacterRotate(0);

				}else if(Managers.Procedure.CurrentStateType==typeof(GameRoom))
				{
					zoomPlus.SetActive( ConAnimation.nZoom == 0 );
					zoomMinus.SetActive( ConAnimation.nZoom == 1 || ConAnimation.nZoom == 2 );

					((GameRoom)Managers.Procedure.CurrentComponent).conAnimation.CharacterRotate(0);
				}

			}

			// With the reward box open, the HUD swaps below are skipped, but the clothing call and
			// pet hiding after this block are skipped as well.
			if( UIManager.Inst.ngRewardBox.gameObject.activeSelf )
				return;

			// Each HUD panel below is set to !bActive, so it shows exactly when the overlay is
			// hidden.
			if( UIManager.Inst.ngStatus != null ) 
				UIManager.Inst.ngStatus.gameObject.SetActive( !bActive );

			if( Managers.Procedure.CurrentStateType == typeof(GameRoom) )
			{
				// In a friend's room the emotion and customizing buttons are hidden; in the
				// player's own room they are shown.
				if( Managers.FriendRoomData.bIsFrienRoom )
				{
					if( UIManager.Inst.ngFriendMenu != null ) 
						UIManager.Inst.ngFriendMenu.gameObject.SetActive( !bActive );

					goEmotion.SetActive( false );
					goCustomizing.SetActive( false );
				}
				else
				{
					if( UIManager.Inst.ngRoomMenu != null ) 
						UIManager.Inst.ngRoomMenu.gameObject.SetActive( !bActive );

					goEmotion.SetActive( true );
					goCustomizing.SetActive( true );
				}
			}

			if( UIManager.Inst.ngQuest != null )
				UIManager.Inst.ngQuest.ngEmotion( bActive );

			if( UIManager.Inst.ngChatting != null ) 
				UIManager.Inst.ngChatting.gameObject.SetActive( !bActive );
		}

		if(UIManager.Inst.ngChangingAppearance)
		{
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(bActive);
		}
		

		EntityMgr.Instance.petContainer.HideAllPetSNG();

	}


	/// <summary>
	/// Removes the file moved by the last capture and restores the same UI that TakeScreenShot
	/// restores at its end.
	/// </summary>
	public void ScreenShotImgDelete() 
	{
		if(System.IO.File.Exists( szFullPathFile ))
    	{
            System.IO.File.Delete( szFullPathFile );
        }

		bScreenshot = false;
		panel.SetActive( true );
		
		UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(true);
	}

	public IEnumerator TakeScreenShot() 
	{
        // The timestamp resolves only to the second, so two captures in the same second share a
        // name.
        szFilename = "PMM_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";

		szPathFile = string.Format(Application.persistentDataPath + "/"+szFilename);

		szFullPath = string.Format(Application.persistentDataPath + "/PMMScreenshot");
		szFullPathFile = string.Format(szFullPath + "/"+szFilename);

		// The capture is written later, not during this call, so the coroutine waits before
		// checking for the file under persistentDataPath.
		Application.CaptureScreenshot(string.Format( "/"+szFilename ));

		// If the file is not yet written after one second, the failure notice branch runs.
		yield return new WaitForSeconds(1.0f);
        
      		if(System.IO.File.Exists( szPathFile ))
		{
            if (!System.IO.Directory.Exists(szFullPath))
			{
				System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(szFullPath);
            }

			// The file is moved into the PMMScreenshot subfolder; File.Move throws if a file with
			// that name already exists there.
			System.IO.File.Move(szPathFile, szFullPathFile);

            bool para = EtceteraAndroid.saveImageToGallery(szFullPathFile, szFilename);

            int nUID = UIMessageBox.sNotice( szFilename + " 파일이 저장 되었습니다.", 2.0f);

		}else{

			int nUID = UIMessageBox.sNotice( szFilename + " 파일 저장이 실패했습니다.", 1.5f);

		}


		// Both branches end here, so the panel and clothing UI come back whether or not the save
		// worked.
		bScreenshot = false;
		panel.SetActive( true );

        UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(true);
    }



	public void OnCapture()
	{
		// If a dialog is open, the overlay is hidden directly and bypasses SetActive, so the HUD
		// panels are not swapped and the button does nothing.
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}

		Managers.Audio.PushButtonSnd();

		panel.SetActive(false);

        UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(false);


        bScreenshot = true;
		StartCoroutine(TakeScreenShot());


	}

	public void OnZoomPlus()
	{
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}

		Managers.Audio.PushButtonSnd();

		// The value is incremented, then clamped: 1 becomes 2, and 2 becomes 3, which clamps to 2;
		// the buttons swap only on reaching 2.
		ConAnimation.nZoom = Mathf.Clamp(ConAnimation.nZoom+=1, 0, 2);

		if( ConAnimation.nZoom == 2 )
		{
			zoomPlus.SetActive( false );
			zoomMinus.SetActive( true );
		}
	}

	public void OnZoomMinus()
	{
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}

		Managers.Audio.PushButtonSnd();

		// Mirror of OnZoomPlus: 0 becomes -1, which clamps to 0; the buttons swap only on reaching
		// 0.
		ConAnimation.nZoom = Mathf.Clamp(ConAnimation.nZoom-=1, 0, 2);

		if( ConAnimation.nZoom == 0 )
		{
			zoomPlus.SetActive( true );
			zoomMinus.SetActive( false );
		}
	}

	public void OnFurniture()
	{
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}

		// Zoom is reset before the toggle so the next opening starts with only the plus button
		// shown.
		ConAnimation.nZoom = 0;
		SetActive( false );

		if(UIManager.Inst.ngChangingAppearance)
		{
			// Flips the furniture panel to the opposite of its current visibility.
			UIManager.Inst.ngChangingAppearance.ShowFurniture(!UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf);
		}
		
	}



	public void OnCustomizing()
	{
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}

		Managers.Audio.PushButtonSnd();

		ConAnimation.nZoom = 0;
		SetActive( false );

		EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();

		// A snapshot of the player's appearance is taken before the scene changes so the
		// customizing state can be seeded with it.
		CharData charData = new CharData();

		if ( entityMySelf != null )
		{
			// Gravity is turned off on the player's rigidbody before leaving for the customizing
			// scene.
			entityMySelf.entityGO.GetComponent<Rigidbody>().useGravity = false;

			charData.szName = entityMySelf.szCharName;
			charData.vPos = Vector3.zero;
			charData.szBody = entityMySelf.gen.generator.currentConfiguration["body"].name;
			charData.szFace = entityMySelf.gen.generator.currentConfiguration["face"].name;
			charData.szHair = entityMySelf.gen.generator.currentConfiguration["hair"].name;

			charData.bySkinClr = entityMySelf.gen.chardata.bySkinClr;
			charData.byRimClr = entityMySelf.gen.chardata.byRimClr;
			charData.byEyeClr = entityMySelf.gen.chardata.byEyeClr;
			charData.byHairClr = entityMySelf.gen.chardata.byHairClr;
			charData.byTatoo = entityMySelf.gen.chardata.byTatoo;
			charData.nCustomEyeShadow = entityMySelf.gen.chardata.nCustomEyeShadow;
			charData.nCustomEyelashes = entityMySelf.gen.chardata.nCustomEyelashes;
			charData.nCustomBrush = entityMySelf.gen.chardata.nCustomBrush;
			charData.nCustomLib = entityMySelf.gen.chardata.nCustomLib;
			charData.nCustomFace = entityMySelf.gen.chardata.nCustomFace;

			Managers.Audio._skipSettinBGM = true;
	        Managers.Audio._strCurSceneBGM = "Music/BG_Fields_Encounter02";
	        // The scene load is followed by the state switch; the data is passed only if the
	        // resulting state is named CharacterCustomizing.
	        AssetBundleManager.Instance.LoadScene("PMO_Start");
	        Component onScene = Managers.Procedure.SetState(typeof(CharacterCustomizing));
			Component curScene = Managers.Procedure.CurrentComponent;

			if( curScene != null )
			{
				if ( Managers.Procedure.CurrentState.name == "CharacterCustomizing" )
				{
					((CharacterCustomizing)curScene).SetCharacterData( charData ,entityMySelf.nHeight,entityMySelf.eScaleState,entityMySelf.nBreastType);
				}
			}
		}

	}


	public void OnEmotion()
	{
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}

		Managers.Audio.PushButtonSnd();

		ConAnimation.nZoom = 0;
		SetActive( false );

		UIManager.Inst.ngAniRepeatPlayer.Show(true);
		UIManager.Inst.ngAniRepeatPlayer.SetData(Managers.FamilyData.child.byAniRepeat, Managers.FamilyData.child.byAniRepeatSlotCount );
	}



	public void OnClearUI()
	{
		if (Managers.uiDialog.active == true)
		{
			gameObject.SetActive( false );
			return;
		}
		
		// Each press flips the group and the clothing UI together, so both stay in step.
		bShowUI = !bShowUI;

		goGroup.SetActive( bShowUI );

		if(UIManager.Inst.ngChangingAppearance)
		{
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(bShowUI);
		}

	}

	/// <summary>
	/// The object is flipped directly first, then SetActive flips it back, so visibility ends
	/// unchanged but the HUD is updated; for example, visible goes to hidden, then to visible again
	/// with status and chat hidden. If a SetActive guard stops it, the direct flip stands.
	/// </summary>
	public void ActiveUpdate()
	{
		gameObject.SetActive( !gameObject.activeSelf );

		SetActive( !gameObject.activeSelf );
	}

	/// <summary>
	/// Resets to full UI and hides the overlay without going through SetActive, so the status and
	/// chat panels are left as they are.
	/// </summary>
	public void InitAndHide()
	{
		if( gameObject.activeSelf == false )
			return;

		bShowUI = true;
		goGroup.SetActive( bShowUI );

		if(UIManager.Inst.ngChangingAppearance)
		{
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(false);
			UIManager.Inst.ngChangingAppearance.FriendMenu.SetActive(false);
		}

		gameObject.SetActive( false );
	}


	/// <summary>
	/// Unlike InitAndHide, this also shows the status and chat panels again after hiding the
	/// overlay.
	/// </summary>
	public void OnUiHide()
	{
		if( gameObject.activeSelf == false )
			return;

		  goGroup.SetActive( true );
        
		if(UIManager.Inst.ngChangingAppearance)
		{
			UIManager.Inst.ngChangingAppearance.ClothChangingAppearance(false);
		}

		gameObject.SetActive( false );
        
      	if( UIManager.Inst.ngStatus )
			UIManager.Inst.ngStatus.gameObject.SetActive( true );

		if( UIManager.Inst.ngChatting ) 
			UIManager.Inst.ngChatting.gameObject.SetActive( true );
	}

	public void DisableShowUI( bool bDisable )
	{
		bDisableShowUI = bDisable;
	}

	/// <summary>
	/// Same as OnFurniture but without the dialog check or button sound.
	/// </summary>
	public void OnTutoFurniture()
	{
		ConAnimation.nZoom = 0;
		SetActive( false );

		if(UIManager.Inst.ngChangingAppearance)
		{
			UIManager.Inst.ngChangingAppearance.ShowFurniture(!UIManager.Inst.ngChangingAppearance.FurnitureInfo.activeSelf);
		}
		
	}
}
