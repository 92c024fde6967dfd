using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class FestivalData
{
	private const int TS = 256;
	private const int TS_line = 4;

	public static List<Athlete> athletes = new List<Athlete>();
	public static List<Athlete> rathletes = new List<Athlete>();
	public static revPck_BattleNewState savedPck = null;
	public static FestivalType festivalType = FestivalType.NONE;

	public static FestivalType festivalTypeRival = FestivalType.NONE;
	public static Texture2D myFaceTex = null;

	public static bool RivalCheck()
	{
		if (festivalTypeRival != FestivalType.NONE)
			return (festivalType != festivalTypeRival);

		return false;
	}

	public static void SetMatchList(revPck_FestivalMatchList data)
	{
		athletes.Clear();
		Managers.DebugLog("data.festivalMatchList.Count:  " + data.festivalMatchList.Count);
		for (int i=0; i < data.festivalMatchList.Count; i++)
		{
			Managers.DebugLog(string.Format("festival Match dwSid:{0} byDead:{1}", 
			                                data.festivalMatchList[i].dwSid, 
			                                data.festivalMatchList[i].byDead));

			GameTableStruct.NPCMOB_TABLE tbl;
			if (Managers.table.m_tbl_NpcMob.TryGetValue(data.festivalMatchList[i].dwSid, out tbl))
			{
				Athlete a = new Athlete(tbl.wID, tbl.szName, null, data.festivalMatchList[i].byDead);
				a.faceName = tbl.szFace.Substring(0, 10) + "01";
				athletes.Add(a);
			}
			else
			{
				athletes.Add(new Athlete(data.festivalMatchList[i].dwSid, Managers.FamilyData.child.name, null, data.festivalMatchList[i].byDead));
			}
		}
	}
	
	public static void SetResultAthletes(revPck_FestivalRank data)
	{
		athletes.Clear();

		int myIndex = 0;
		int mysid = EntityMgr.Instance.GetEntityMySelf().m_dwSocketID;
		for (int i=0; i < data.festivalRankList.Count; i++)
		{
			#region ATHLETE
			if (mysid == data.festivalRankList[i].dwSid)
			{
				if (data.bySelEvent == 3)
				{
					athletes.Add(new Athlete(data.festivalRankList[i].dwSid, Managers.FamilyData.child.name, null, 
					                         data.festivalRankList[i].nTechniqueScore, 
					                         data.festivalRankList[i].nArtScore));
				}
				else
				{
					athletes.Add(new Athlete(data.festivalRankList[i].dwSid, Managers.FamilyData.child.name, null, 
					                         data.festivalRankList[i].nFinalScore));
				}

				myIndex = i;
			}
			else
			{
				GameTableStruct.NPCMOB_TABLE result = null;
				Managers.DebugLog("data.festivalRankList[i].dwSid: " + data.festivalRankList[i].dwSid);
				if (Managers.table.m_tbl_NpcMob.TryGetValue(data.festivalRankList[i].dwSid, out result))
				{
					Athlete tmp;
					if (data.bySelEvent == 3)
					{
						if(!EntityMgr.Instance.Mgr.ContainsKey(data.festivalRankList[i].dwSid))
						{
							foreach(GameTableStruct.NPC_POS_TABLE item in Managers.table.m_tbl_NpcPos.Values)
							{
								if(item.wZoneID != 37)
									continue;
								
								if(item.wNPCID == data.festivalRankList[i].dwSid)
								{
									EntityNpc entityNpc = new EntityNpc(data.festivalRankList[i].dwSid, data.festivalRankList[i].dwSid, item.wID);
									bool build = 
										entityNpc.EntityNpcBuild(result.szName, 
										                         result.szModelName, 
										                         new Vector3(item.fX, item.fY, item.fZ),
										                         new Vector3(0.0f,item.wDirection,0.0f),
										                         item.fScale);
									
									EntityMgr.Instance.InsertEntity (entityNpc);

									break;
								}
							}
						}

						tmp = new Athlete(result.wID, result.szName, null, 
						                  data.festivalRankList[i].nTechniqueScore, 
						                  data.festivalRankList[i].nArtScore);
					}
					else
						tmp = new Athlete(result.wID, result.szName, null, data.festivalRankList[i].nFinalScore);
					tmp.faceName = result.szFace.Substring(0, 10) + "01";
					athletes.Add(tmp);
				}
			}
			#endregion
		}

		if (data.bySelEvent == 2) 
		{
			// Picture Match
			for (int i=0; i < athletes.Count; i++)
			{
				Athlete tmp = athletes[i];
				tmp.picIndex = (5 - i > 0) ? 5-i : 1;
			}

			Managers.uiDialog.resultName = athletes[0].name;
			Managers.uiDialog.resultItem = StringDefine.Get(247 + athletes[0].picIndex);
		}
		else if (data.bySelEvent == 4) 
		{
			// cooking Match
			for (int i=0; i < athletes.Count; i++)
			{
				athletes[i].title = StringDefine.Get(12000+i);
			}
			Managers.uiDialog.resultItem = athletes[0].title;
		}

		if (athletes.Count > 0)
		{
			Managers.uiDialog.resultName = athletes[0].name;
		}

		// rathletes
		rathletes.Clear();

		if (data.bySelEvent == 2) {
			int idx = 0;
			while (rathletes.Count < 4)
			{
				if (mysid != athletes[idx].id)
				{
					rathletes.Add (athletes[idx]);
				}
				++idx;
			}
			rathletes.Add (athletes [myIndex]);
		} 
		else 
		{
			for (int i=0; i < athletes.Count; i++)
			{
				rathletes.Add(athletes[i]);
			}
		}

		if (athletes.Count > 0)
		{
			if (UIManager.Inst.ngFestival)
			{
				if (UIManager.Inst.ngFestival.uiFestivalSubject)
				{
					UIManager.Inst.ngFestival.uiFestivalSubject.nFirstPlace = athletes[0].id;
					UIManager.Inst.ngFestival.uiFestivalSubject.nSecondPlace = athletes[1].id;
					UIManager.Inst.ngFestival.uiFestivalSubject.nMyPlace = myIndex;
					UIManager.Inst.ngFestival.uiFestivalSubject.SetRankingData();
				}
			}
		}
	}

	public static string GetSubjectString(FestivalType state)
	{
		switch (state)
		{
		case FestivalType.BATTLE:
			return StringDefine.Get(135);

		case FestivalType.PICTURE:
			return StringDefine.Get(136);

		case FestivalType.DANCE:
			return StringDefine.Get(137);
			
		case FestivalType.COOKING:
			return StringDefine.Get(138);
		}
		
		return string.Empty;
	}

	public static string GetRivalName(FestivalType state)
	{
		switch (state)
		{
		case FestivalType.BATTLE:
			return TableHelper.GetNPCName(10003);

		case FestivalType.DANCE:
			return TableHelper.GetNPCName(10005);
			
		case FestivalType.COOKING:
			return TableHelper.GetNPCName(10089);
		}
		
		return string.Empty;
	}

	public static IEnumerator saveTextureMyCharacter()
	{
		GameObject go = null;
		while (go == null)
		{
			go = GameObject.Find(Managers.FamilyData.child.name);
			yield return null;
		}

		while (go.transform.FindChild("girl/Girl001_Root/Bip01 Head") == null)
			yield return null;

		bool isHairExist = false;
		while (!isHairExist)
		{
			//--Hair Render Check
			SkinnedMeshRenderer[] smRd = go.GetComponentsInChildren<SkinnedMeshRenderer> ();
			for (int hi = 0; hi < smRd.Length; ++hi)
			{
				if (smRd[hi].name.Contains ("Hair"))
				{
					isHairExist = true;
					break;
				}
			}
			yield return null;
		}

		RenderTexture targetRT = new RenderTexture(248, 248, 32);

		GameObject go2 = new GameObject("Texture_Camera", 
			new System.Type[] {typeof(Camera)});

		Camera cam = go2.GetComponent<Camera> ();
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.backgroundColor = new Color (0.455f, 0.325f, 0.196f);
		cam.fieldOfView = 17f;
		cam.near = 0.01f;
		cam.far = 2.0f;
		cam.depth = -1;

		if (go != null)
		{
			go2.transform.parent = go.transform.FindChild("girl/Girl001_Root/Bip01 Head");
			go2.transform.localPosition = new Vector3(-0.1f, 0.9f, 0.0f);
			go2.transform.localEulerAngles = new Vector3(90,270,0);
			go2.camera.targetTexture = targetRT;
			go2.camera.Render();
		}

		FestivalData.myFaceTex = new Texture2D (TS, TS, TextureFormat.RGB24, true);

		for (int i = 0; i < TS; ++i)
		{
			for (int j = 0; j < TS; ++j)
			{
				FestivalData.myFaceTex.SetPixel(i, j, Color.black);
			}
		}

		RenderTexture.active = targetRT;
		for (int i=0; i < 1; i++)
		{
			#if !FACE_REFACTORING_DONT_READ_PIXELS
			FestivalData.myFaceTex.ReadPixels(new Rect(0, 0, 248, 248), 4, 4, false);
			FestivalData.myFaceTex.Apply();
			#endif
		}

		RenderTexture.active = null;				// added to avoid errors
		Object.DestroyImmediate(targetRT);				// added to avoid errors
		Object.DestroyImmediate(go2);				// added to avoid errors
	}
}
