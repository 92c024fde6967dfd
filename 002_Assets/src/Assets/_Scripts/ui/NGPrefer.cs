/*
 * Picker for a prefer entry, split into a male list and a girl list built from the prefer table.
 * Textures load asynchronously and land in the list entries. Each list is a wrapping carousel with
 * its own position, and four image slots show the current entry and the three after it. Selecting
 * asks for confirmation, then stores sex and byPrefer in FamilyData, moves ngCreate to the
 * FamilyName step and destroys the loaded textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPrefer : MonoBehaviour {
	public GameObject[]	button = new GameObject[5];
	public UILabel[]	text = new UILabel[2];
	public UISprite		Colorbg;
	public UITexture[]	image = new UITexture[4];

	/// <summary>
	/// Carousel position per list: index 0 for the male list and 1 for the girl list, each kept
	/// when switching between them.
	/// </summary>
	private int[]		nPos = new int[2];
	private bool		bIsGirl = false;
	private List<PreferItem>	mList = new List<PreferItem>();
	private List<PreferItem>	gList = new List<PreferItem>();
	private static Dictionary<string, int>	si = null;

	void Awake() {
		UIEventListener.Get( button[0] ).onClick += OnManClick;
		UIEventListener.Get( button[1] ).onClick += OnGirlClick;
		UIEventListener.Get( button[2] ).onClick += OnLeftClick;
		UIEventListener.Get( button[3] ).onClick += OnRightClick;
		UIEventListener.Get( button[4] ).onClick += OnSelectClick;
		
		UIEventListener.Get( image[1].gameObject ).onClick += OnImageClick;
		UIEventListener.Get( image[2].gameObject ).onClick += OnImageClick;
		UIEventListener.Get( image[3].gameObject ).onClick += OnImageClick;
	}
	
	/// <summary>
	/// Must run before any click, because the handlers index into the lists and take a modulo by
	/// their size, which throws when a list is empty. Both positions restart at 0.
	/// </summary>
	public void Init() {
		DataSetting();
		
		nPos[0] = 0;
		nPos[1] = 0;
		DataUpdate();
	}
	
	void OnImageClick( GameObject go ) {
		if( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();
		
		// image[0] shows the current entry and has no listener; Texture1 to Texture3 jump ahead by
		// 1 to 3, and any other name adds 0. Example: with 5 entries at position 3, Texture3 gives
		// (3 + 3) % 5 = 1.
		int delta = 0;
		switch( go.name ) {
		case "Texture1": delta += 1; break;
		case "Texture2": delta += 2; break;
		case "Texture3": delta += 3; break;
		}
		nPos[bIsGirl?1:0] += delta;
		nPos[bIsGirl?1:0] %= (bIsGirl?gList.Count:mList.Count);
		DataUpdate();
	}
	
	void OnManClick( GameObject go ) {
		if( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();
		
		bIsGirl = false;
		DataUpdate();
		Colorbg.spriteName = "Mui_textarea03_Pet";
	}
	
	void OnGirlClick( GameObject go ) {
		if( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();
		
		bIsGirl = true;
		DataUpdate();
		Colorbg.spriteName = "Mui_textarea04_Pet";
	}
	
	void OnLeftClick( GameObject go ) {
		if( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();
		
		int n = bIsGirl?1:0;
		// Wraps from 0 to the last entry; OnRightClick wraps from the last entry back to 0.
		if( nPos[n] < 1 ) {
			if( bIsGirl )
				nPos[1] = gList.Count-1;
			else
				nPos[0] = mList.Count-1;
		} else
			nPos[n]--;
		
		DataUpdate();
	}
	
	void OnRightClick( GameObject go ) {
		if( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();
		
		int n = bIsGirl?1:0;
		if( nPos[n] >= (bIsGirl?gList.Count:mList.Count)-1 )
			nPos[n] = 0;
		else
			nPos[n]++;
		
		DataUpdate();
	}
	
	void OnSelectClick( GameObject go ) {
		if( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();
		
		NGMessageBox.Inst.Open(string.Empty, 
		                       text[0].text + StringModify(text[0].text) + " 선택 하시겠습니까?",
		                       NGMessageBox.eMessageBoxType.okeycancel,
		       (param) => {
			
			if( Managers.Audio != null )
				Managers.Audio.PushButtonSnd();
			
			if( param == NGMessageBox.eMessageBoxType.okey) {
				this.gameObject.SetActive(false);
				// Sex is stored as 1 for the male list and 2 for the girl list, and byPrefer comes
				// from the entry at that list's current position.
				Managers.FamilyData.Sex = bIsGirl?(byte)2:(byte)1;
				Managers.FamilyData.byPrefer = bIsGirl?gList[nPos[1]].byPrefer:mList[nPos[0]].byPrefer;

				UIManager.Inst.ngCreate.SetState( NGCreate.eCreateType.FamilyName );
				
				Finalization();
			}
		});
	}
	
	/// <summary>
	/// Picks the Korean object particle from the last character. Hangul syllables start at U+AC00
	/// and run in groups of 28 by final consonant, so remainder 0 means no final consonant and
	/// takes 를; anything else takes 을. Example: 가 (U+AC00) gives 0, so 를. An empty string throws.
	/// </summary>
	string StringModify(string szName) {
		return ((szName[szName.Length-1] - 0xAC00) % 28 == 0)?"를":"을";
	}
	
	void DataUpdate() {
		if( bIsGirl ) {
			text[0].text = gList[nPos[1]].szName;
			text[1].text = gList[nPos[1]].szExplain;
			// The slots show the current entry and the next three, wrapping: with 4 entries at
			// position 2 they show 2, 3, 0, 1.
			for( int i=0; i<4; ++i )
				image[i].mainTexture = gList[(nPos[1]+i)%gList.Count].tex;
		}
		else {
			text[0].text = mList[nPos[0]].szName;
			text[1].text = mList[nPos[0]].szExplain;
			for( int i=0; i<4; ++i )
				image[i].mainTexture = mList[(nPos[0]+i)%mList.Count].tex;
		}
	}
	
	void DataSetting() {
		mList.Clear();
		gList.Clear();
		
		string szTexKey = string.Empty;
		string szFlag = string.Empty;
		// bySex 1 goes to the male list and any other value to the girl list, in the dictionary's
		// enumeration order.
		foreach( GameTableStruct.PREFER_TABLE eTbl in Managers.table.m_tbl_Prefer.Values ) {
			PreferItem item = new PreferItem();
			item.szName = eTbl.szName;
			item.szExplain = eTbl.szExplain;
			item.byPrefer = (byte)eTbl.dwIndex;
			if( eTbl.bySex == 1 ) {
				mList.Add( item );
				szFlag = "m_";
			}
			else {
				gList.Add( item );
				szFlag = "g_";
			}
			
			// The flag is m_ or g_ followed by bySubIndex. funcTextureLoadCompleted uses that
			// number as the list index, so bySubIndex must match the entry's position in its own
			// list.
			szFlag += eTbl.bySubIndex;
			szTexKey = eTbl.szTexture + "_png";
			// A key that is already loading gets no second request, so this entry gets no callback
			// of its own from here.
			if( !AssetBundleManager.ObjectLoader.IsLoadingObject(szTexKey) )
				AssetBundleManager.ObjectLoader.LoadObject(szTexKey, funcTextureLoadCompleted, szFlag);
		}
	}
	
	void funcTextureLoadCompleted( object res, object param ) {
		string szParam = (string)param;
		Texture tex = res as Texture;
		if( tex != null ) {
			// Example: m_2 splits into m and 2, so the texture goes to mList[2].
			string[] ss = szParam.Split('_');
			int idx = System.Convert.ToInt32(ss[1]);
			if( ss[0] == "m" ) {
				mList[idx].tex = tex;
				// Male textures 0 to 3 also go straight into the slots, matching the male view at
				// position 0 that Init shows. Girl textures appear on the next DataUpdate.
				if( idx < 4 )
					image[idx].mainTexture = tex;
			}
			else {
				gList[idx].tex = tex;
			}
		}
	}
	
	void Finalization() {
		// The slots are cleared before the textures are destroyed. Passing true lets
		// DestroyImmediate remove loaded assets.
		foreach( UITexture tx in image ) tx.mainTexture = null;
		
		foreach( PreferItem pi in mList )
			DestroyImmediate(pi.tex, true);
		foreach( PreferItem pi in gList )
			DestroyImmediate(pi.tex, true);
	}
	
	class PreferItem {
		public string			szName;
		public string			szExplain;
		public Texture			tex;
		public byte				byPrefer;
	}
	
}
