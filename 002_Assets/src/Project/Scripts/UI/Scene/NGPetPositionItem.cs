/*
 * Lets the player drag a freshly loaded pet model around the scene and then fixes its spot.
 * SetPetData resets the state, starts an asynchronous model load and puts this item near the
 * player; the load callback then places, scales and animates the model. Dragging moves the model
 * and this item together within fixed bounds. A drop reads the model's position, sends it in a
 * packet scaled by 100 and registers the model with the pet container. ConfirmCharacter then
 * starts a short countdown in Update, after which the placement UI closes and the pet panel is
 * reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPetPositionItem : UIDragDropItem
{
	public GameObject		petModel;

	NGPet					ngPet;

	/// <summary>
	/// Fixed y and z of the spawn point; only x follows the player (see GetPosition).
	/// </summary>
	float					INIT_POS_Y = 0.8f;
	float					INIT_POS_Z = 33f;

	Vector3					vInitRot = new Vector3( 0f, 180f, 0f );
	Vector3					vInitScale = new Vector3( 0.6f, 0.6f, 0.6f );

	float					fPosX;
	float					fPosY;

	float					fDelta;
	/// <summary>
	/// Length in seconds of the countdown after a confirmed drop; fDelta counts it down in Update.
	/// </summary>
	float					fLandTime;

	/// <summary>
	/// True while the post-drop countdown runs; Update does nothing otherwise.
	/// </summary>
	bool					bConfirm;

	float					fSavedPosY;

	public void SetPetData( NGPet data )
	{
		bConfirm	= false;
		ngPet		= data;

		fPosX		= 0f;
		fPosY		= 0f;

		fDelta		= 0f;
		fLandTime	= 0.5f;

		// The model arrives later through funcPetLoadCompleted, so petModel may still be null
		// right after this call.
		CreateCharacter();

		gameObject.transform.localPosition = GetPosition();
	}

	void CreateCharacter()
	{
		if( ngPet != null )
		{
			GameTableStruct.ITEM_TABLE TItemTable = null;

			// When the item table has no row for the pet's index, no model is loaded, and a later
			// drop sends nothing because fPosX stays 0.
			if( Managers.table.m_tbl_Item.TryGetValue( ngPet.dwIndex, out TItemTable ) )
			{
				AssetBundleManager.ObjectLoader.LoadObject( TItemTable.szItemModelName, new LoadCompleted( funcPetLoadCompleted ), null );
			}
		}
	}

	void DestroyCharacter()
	{
		if( petModel )
			Destroy( petModel );
	}

	void ConfirmCharacter()
	{
		bConfirm = true;

		fDelta = fLandTime;

		if( petModel )
		{
			fSavedPosY = petModel.transform.position.y;
		}
	}

	void Update()
	{
		if( bConfirm )
		{
			fDelta -= RealTime.deltaTime;

			// Land pets are pinned to ground height y = 0 on every frame of the countdown, and
			// once more when it ends.
			if( ( ngPet != null ) && petModel && (ngPet.petType == ePetType.LandPet ) )
			{
				petModel.transform.position = new Vector3( petModel.transform.position.x, 0f, petModel.transform.position.z );
			}

			if( fDelta <= 0f )
			{
				bConfirm = false;

				if( petModel )
				{
					if( ( ngPet != null ) && ( ngPet.petType == ePetType.LandPet ) )
					{
						petModel.transform.position = new Vector3( petModel.transform.position.x, 0f, petModel.transform.position.z );
					}
				}
				
				// When the 0.5 s countdown expires, placement ends and the pet panel is
				// reinitialised; the model stays in the scene, registered with the pet container.
				UIManager.Inst.ngPetPosition.EndPosition();
				UIManager.Inst.ngPetPanel.InitPet();
			}
		}
	}

	void funcPetLoadCompleted( object res, object param )
	{
		var obj = res as Object;
		if( obj != null )
		{
			petModel = Instantiate( obj ) as GameObject;
			if( petModel )
			{
				petModel.transform.position = GetPosition();

				// Flying pets start at height 0.4 instead of the 0.8 from GetPosition.
				if( ( ngPet != null ) && ( ngPet.petType == ePetType.FlyPet ) )
				{
					Vector3 vPos = petModel.transform.position;
					petModel.transform.position = new Vector3( vPos.x, 0.4f, vPos.z );
				}

				petModel.transform.localEulerAngles = vInitRot;
				// The scale comes from the pet position table for the current scene, or falls back
				// to 0.6 on every axis.
				petModel.transform.localScale = GetTableScale();

				PetAnimationLoad( petModel );
			}
		}
	}

	Vector3 GetPosition()
	{
		// Stays at the origin when the player entity or its GameObject is missing.
		Vector3 v = Vector3.zero;

		EntityMyself entityPlayer = EntityMgr.Instance.GetEntityMySelf();
		if( entityPlayer != null )
		{
			if( entityPlayer.entityGO )
			{
				v = new Vector3( entityPlayer.entityGO.transform.position.x + 0.5f, INIT_POS_Y, INIT_POS_Z );
			}
		}

		return v;
	}

	Vector3 GetTableScale()
	{
		Vector3 v = vInitScale;

		if( ngPet != null )
		{
			// The first row whose ID matches and whose scene name appears in the current scene
			// name, ignoring case, wins; for example, scene "Town_01" matches a row for "town".
			foreach( var pair in Managers.table.m_tbl_PetPos.Values )
			{
				if( pair.dwID == ngPet.dwIndex )
				{
					if( AssetBundleManager.Instance.curScene.ToLower().Contains( pair.szScene.ToLower() ) )
					{
						v = new Vector3( pair.fScale, pair.fScale, pair.fScale );
						break;
					}
				}
			}
		}
		return v;
	}

	void PetAnimationLoad( GameObject go )
	{
		// Derives the idle clip name from the instance name: "Abc1_00_00(Clone)" becomes "Abc1",
		// dropping the last character gives "Abc", and the suffix gives "Abc_IdleAll".
		string szPetName = go.name.Replace( "_00_00(Clone)", string.Empty );
		szPetName = szPetName.Remove( szPetName.Length - 1 );

		szPetName += "_IdleAll";
		
		LoadAnimation( szPetName );
	}

	void LoadAnimation( string name )
	{
		if( petModel != null )
		{
			var anim = petModel.GetComponent< Animation >();
			if( anim == null )
				anim = petModel.AddComponent< Animation >();

			anim.wrapMode = WrapMode.Loop;
			// GetClip only finds clips already on the component; when the clip is absent it is
			// loaded asynchronously and played in funcClipLoadCompleted.
			anim.clip = anim.GetClip( name );

			if( anim.clip == null )
			{
				AssetBundleManager.ObjectLoader.LoadObject( name, new LoadCompleted( funcClipLoadCompleted ), null );
			}
			else
			{
				anim.Play();
			}
		}
	}

	void funcClipLoadCompleted( object res, object pram )
	{
		var clip = res as AnimationClip;
		if( clip != null )
		{
			if( petModel != null )
			{
				if( petModel.animation != null )
				{
					// The clip is registered and played under the loaded asset's own name, not the
					// name that was requested.
					petModel.animation.AddClip( clip, clip.name );
					petModel.animation.Play( clip.name );
				}
			}
		}
	}

	// 가상 펫을 끌 수 있는 함수
	protected override void OnDragDropMove( Vector3 delta )
	{
		// A refused move is dropped entirely, including any axis that was allowed, and the base
		// drag gets a zero delta so the item stays put.
		if( IsMovablePlace( delta ) )
		{
			if( petModel )
			{
				// The model moves by the raw delta in its local space, while the base drag item
				// receives the delta scaled by 250.
				petModel.transform.localPosition += delta;
			}

			base.OnDragDropMove( delta * 250f );
		}
		else
		{
			base.OnDragDropMove( Vector3.zero );
		}
	}

	bool IsMovablePlace( Vector3 delta )
	{
		if( IsMovableX( delta ) && IsMovableY( delta ) )
			return true;
		else
			return false;
	}

	/// <summary>
	/// Checks the item's world y: above 150 only non-upward moves pass, and below -150 only
	/// non-downward moves pass.
	/// </summary>
	bool IsMovableX( Vector3 delta )
	{
		if( gameObject.transform.position.y > 150f )
		{
			if( delta.y > 0f )
				return false;
			else
				return true;
		}
		else if( gameObject.transform.position.y < -150f )
		{
			if( delta.y < 0f )
				return false;
			else
				return true;
		}

		return true;
	}

	/// <summary>
	/// Checks the item's world x against uneven bounds: above 450 rightward moves are refused,
	/// below -550 leftward ones; at x = 460, delta.x = 2 is refused and -2 is allowed.
	/// </summary>
	bool IsMovableY( Vector3 delta )
	{
		if( gameObject.transform.position.x > 450f )
		{
			if( delta.x > 0f )
				return false;
			else
				return true;
		}
		else if( gameObject.transform.position.x < -550f )
		{
			if( delta.x < 0f )
				return false;
			else
				return true;
		}

		return true;
	}

	void OnDrop( GameObject go )
	{
		sendPckPetPosition();
	}

	/// <summary>
	/// Message box callback; only the okey result sends the position.
	/// </summary>
	void funcPetMove( NGMessageBox.eMessageBoxType type )
	{
		if( type == NGMessageBox.eMessageBoxType.okey )
		{
			sendPckPetPosition();
		}
	}

	void sendPckPetPosition()
	{
		if( ngPet != null )
		{
			if( petModel != null )
			{
				fPosX = petModel.transform.position.x;

				// Land pets always report height 0, matching the ground pinning in Update.
				if( ngPet.petType == ePetType.LandPet )
					fPosY = 0f;
				else
					fPosY = petModel.transform.position.y;
			}

			// An x of exactly 0 counts as no position, so nothing is sent, registered or
			// confirmed.
			if( fPosX != 0f )
			{
				if( Managers.Packet != null )
				{
					// Coordinates go out as integers in hundredths, truncated toward zero: x =
					// 1.237 becomes 123, and x = -1.237 becomes -123.
					Managers.Packet.sendItemPetPosition( ( byte )ngPet.wSlot, ( int )( fPosX * 100f ), ( int )( fPosY * 100f ) );
				}

				EntityMgr.Instance.petContainer.AddPetObj( ngPet.wSlot, petModel, ngPet.petType );

				ConfirmCharacter();
			}
		}
	}
}
