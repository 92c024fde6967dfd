/*
 * Builds the album grid and the three-card job-rank viewer for game endings. SetTables makes one
 * card per ending group from Managers.table.m_tbl_Ending, fills each card's per-rank ending slots,
 * then marks entries from NGAlbum.pckReadCollection as learned. Reposition renames the cards to
 * build their ordering keys and counts collected cards before the grid repositions. Clicking a
 * card fills the jobRanks carousel. PreviousCard and NextCard tween it by 120 degrees, and Update
 * and FixCard restack panel depths by camera distance. SetTables must run before Reposition,
 * UpdateAlbumIcon or ShowJobCollection, and Clear empties everything it built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGAlbumCollection : MonoBehaviour 
{
	public GameObject		goCollection;
	public GameObject		goJobRank;
	public GameObject		objAlbumBg;
	
	public UIPanel			uiJobRank_Panel_BG;
	public Camera 			cameraJobRank;
	public TweenRotation 	trJobRank;

	/// <summary>
	/// Carousel cards, re-sorted in place: by object name when a card opens, so index i matches
	/// endingInfos[i], and by camera distance while rotating, so the meaning of an index changes
	/// between the two.
	/// </summary>
	public AlbumCardItem[]	jobRanks	= new AlbumCardItem[3];

	public AlbumCardItem 	baseAlbumCardItem;
	public UIGrid 			gridCardItem;
	/// <summary>
	/// One card per ending group (EGroup).
	/// </summary>
	Dictionary<byte, AlbumCardItem> dicCardItem 	= new Dictionary<byte, AlbumCardItem>();

	/// <summary>
	/// True when the last Reposition used grade order; OnSorting flips it.
	/// </summary>
	bool					bSort;

	/// <summary>
	/// Cards with a nonzero count, as of the last Reposition.
	/// </summary>
	int						takeCount;
	/// <summary>
	/// Slot 0..2 currently turned toward the camera.
	/// </summary>
	int						nFrontCard;

	void Start()
	{
		// With the tween disabled, Update skips depth restacking until a rotation starts.
		trJobRank.enabled 						= false;
		// The template stays inactive, and Clear destroys only active children, so it survives.
		baseAlbumCardItem.gameObject.SetActive(false);
	}

	void Update()
	{
		if( trJobRank.enabled )
		{
			// Farthest cards sort first and get the lowest depth, so the nearest card (depth 3)
			// draws on top. Depth is written only when it changes.
			Array.Sort(jobRanks, CompareOrderMagnitude);
			for( int i=0; i < jobRanks.Length; ++i)
			{
				if( jobRanks[i].panel )
				{
					if( jobRanks[i].panel.depth != (i+1) )
						jobRanks[i].panel.depth = i+1;
				}
			}
		}
	}

	public void SetTables()
	{
		// The first ending seen in a group supplies the card's table. Each ending claims slot
		// bJobRank-1, clamped to the slot range: with 3 slots, rank 0 gives 0 and rank 5 gives 2.
		// Only the first ending to fill a slot keeps it.
		foreach( int key in Managers.table.m_tbl_Ending.Keys )
		{
			GameTableStruct.PMO_ENDING_TABLE ending = Managers.table.m_tbl_Ending[key];
			AlbumCardItem cardItem;
			if( !dicCardItem.ContainsKey(ending.EGroup) )
			{
				cardItem 												= (AlbumCardItem)Instantiate(baseAlbumCardItem);
				cardItem.gameObject.SetActive(true);
				// Parked off to the side until the grid repositions it.
				cardItem.gameObject.transform.localPosition 			= new Vector3(1000,0,0);
				cardItem.transform.parent 								= gridCardItem.transform;
				cardItem.SetTable(ending.wEndIndex);
				
				dicCardItem.Add(ending.EGroup, cardItem);
			}
			else	cardItem												= dicCardItem[ending.EGroup];

			int index							= Mathf.Clamp(ending.bJobRank-1, 0, cardItem.endingInfos.Length-1);
			if( cardItem.endingInfos[index].endingId	== 0 )
				cardItem.endingInfos[index].endingId	= ending.wEndIndex;
		}

		// Collected entries missing from the table are skipped. Every table group got a card
		// above, so the group lookup finds one.
		foreach( CollectionItem entry in NGAlbum.pckReadCollection.listCollection )
		{
			GameTableStruct.PMO_ENDING_TABLE _infoEnding;
			if( Managers.table.m_tbl_Ending.TryGetValue(entry.dwEndingIndex, out _infoEnding) )
			{
				dicCardItem[_infoEnding.EGroup].SetLearnInfo(entry.szName, entry.dwEndingIndex, true);
			}
		}
	}

	public void UpdateAlbumIcon()
	{
		// A card shows its album button if any collected slot has album info. The check stops at
		// the first match.
		foreach( AlbumCardItem dicItem in dicCardItem.Values )
		{
			dicItem.SetAlbumButton(false);

			for( int i=0; i < dicItem.endingInfos.Length; ++i )
			{
				if( dicItem.endingInfos[i].count > 0 )
				{
					if( NGAlbum.IsAlbumInfo( dicItem.endingInfos[i].endingId ) )
					{
						dicItem.SetAlbumButton(true);
						break;
					}
				}
			}
		}
	}

	public string GetTakeCount()
	{
		// For example, "5 / 12". The first number only updates when Reposition runs.
		return takeCount.ToString() + " / " +  dicCardItem.Keys.Count.ToString();
	}

	/// <summary>
	/// Names become ordering keys. Grade mode gives grade 2 and ending 15 the name "002015". Job
	/// mode prefixes "0_" to collected cards and "1_" to the rest, so a collected job 3, ending 7
	/// becomes "0_003007" and sorts ahead of uncollected cards.
	/// </summary>
	public void Reposition( bool bEndingGradeType )
	{
		if( bEndingGradeType )
		{
			bSort			= true;
			takeCount		= 0;
			foreach( AlbumCardItem cardItem in dicCardItem.Values )
			{
				cardItem.name	= cardItem.bEndingGradeType.ToString("000") + cardItem.endingId.ToString("000");
				takeCount		+=(cardItem.count==0?0:1);
			}
		}
		else
		{
			bSort			= false;
			takeCount		= 0;
			foreach( AlbumCardItem cardItem in dicCardItem.Values )
			{
				cardItem.name	= (cardItem.count==0?"1_":"0_") + cardItem.bJobType.ToString("000") + cardItem.endingId.ToString("000");
				takeCount		+=(cardItem.count==0?0:1);
			}
		}

		gridCardItem.Reposition();
	}

	public void Clear()
	{
		foreach( AlbumCardItem jobRank in jobRanks )
		{
			jobRank.texture.mainTexture 	= null;
		}

		foreach( byte key in dicCardItem.Keys )
		{
			dicCardItem[key].texture	= null;
		}

		// ui 지우기.
		int childCount						= gridCardItem.transform.childCount;
		// Walks backwards because DestroyImmediate removes the child at once and shifts later
		// indices.
		for( int n=childCount-1;n >=0; --n )
		{
			if( gridCardItem.transform.GetChild(n).gameObject.activeSelf )
				GameObject.DestroyImmediate( gridCardItem.transform.GetChild(n).gameObject );
		}

		dicCardItem.Clear();
	}

	/// <summary>
	/// Acts only when the card's group object exists and is active. Cards are name-sorted first so
	/// jobRanks[i] pairs with endingInfos[i].
	/// </summary>
	public void OnCardClick(GameObject obj)
	{
		AlbumCardItem card		= obj.GetComponent<AlbumCardItem>();
		if( card.goGroup )
		{
			if( card.goGroup.activeSelf )
			{
				Array.Sort(jobRanks, CompareOrderGameObjectName);

				SetActive_JobRank(true);
				goCollection.SetActive(false);

				// The front card ends as the highest collected slot, or 2 if none is collected.
				// Counts [1,0,1] give 2, [1,1,0] give 1, and [0,0,0] give 2.
				int remain						= 2;
				for( int i =0; i < jobRanks.Length; i++ )
				{
					jobRanks[i].SetTable(card.endingInfos[i].endingId);

					jobRanks[i].SetActive(card.endingInfos[i].count==0?false:true);
					jobRanks[i].SetJobRank(i);
					jobRanks[i].spriteBG.spriteName				= card.spriteBG.spriteName;

					if( card.endingInfos[i].count > 0 )
					{
						// Reuses the illustration already loaded on the group card; otherwise it
						// loads asynchronously through NGAlbum, with the slot's IllustFunction as
						// the callback.
						if( card.texture.mainTexture != null )
						{
							jobRanks[i].texture.mainTexture		= card.texture.mainTexture;
							jobRanks[i].SetCardState(AlbumCardItem.eCardState.Illustration);
						}
						else
						{
							jobRanks[i].SetCardState(AlbumCardItem.eCardState.Loading);
							UIManager.Inst.ngAlbum.StartCoroutineLoadIllust(card.endingInfos[i].endingId, jobRanks[i].IllustFunction);
						}
					}
					else	jobRanks[i].SetCardState(AlbumCardItem.eCardState.NoCard);

					// Album 보기.
					remain										= (card.endingInfos[i].count==0?remain:i);

					if( card.endingInfos[i].count > 0 )
					{
						// The album button needs album info and no end-direct state.
						if( NGAlbum.IsAlbumInfo( card.endingInfos[i].endingId ) && Managers.FamilyData.bIsEndDirect == false )
						{
							jobRanks[i].SetAlbumButton(true);
							continue;
						}
					}
					jobRanks[i].SetAlbumButton(false);
				}

				FixCard(remain);
			}
		}
	}

	public void PreviousCard()
	{
		int nOldCard				= nFrontCard;
		// Wraps from 0 to 2.
		if( --nFrontCard < 0 )		nFrontCard		= 2;

		RotationCard(nOldCard, nFrontCard);
	}

	public void NextCard()
	{
		int nOldCard				= nFrontCard;
		// Wraps from 2 to 0.
		if( ++nFrontCard > 2 )		nFrontCard		= 0;
		RotationCard(nOldCard, nFrontCard);
	}

	void RotationCard( int nOldCard, int nCard )
	{
		// Angle is 360 - n*120, so slot 0 is 360, slot 1 is 240 and slot 2 is 120.
		trJobRank.from				= new Vector3(0, 360-nOldCard*120, 0);
		trJobRank.to				= new Vector3(0, 360-nCard*120, 0);

		// For a 0↔2 jump, 360 becomes 0 so the turn stays 120 degrees. NextCard from 2 to 0 tweens
		// 120→0 instead of 120→360; PreviousCard from 0 to 2 tweens 0→120.
		if( Mathf.Abs(nOldCard-nCard) == 2 )
		{
			if( nOldCard < nCard )
			{
				trJobRank.from.y	= trJobRank.from.y==360?0:trJobRank.from.y;
			}
			else
			{
				trJobRank.to.y		= trJobRank.to.y==360?0:trJobRank.to.y;
			}
		}

		trJobRank.ResetToBeginning();
		trJobRank.PlayForward();
	}

	/// <summary>
	/// Snaps without a tween and restacks depths once, since Update only restacks while the tween
	/// is enabled.
	/// </summary>
	void FixCard( int nCard )
	{
		nFrontCard					= nCard;
		trJobRank.transform.localRotation			= Quaternion.Euler(0, 360-nCard*120, 0);

		Array.Sort(jobRanks, CompareOrderMagnitude);
		for( int i=0; i < jobRanks.Length; ++i )
		{
			if( jobRanks[i].panel )
			{
				if( jobRanks[i].panel.depth != (i+1))
					jobRanks[i].panel.depth = i+1;
			}
		}
	}

	public void OnSorting()
	{
		Reposition(!bSort);
	}

	// Sorting
	static int CompareOrderGameObjectName( AlbumCardItem m1, AlbumCardItem m2 )
	{
		return m1.gameObject.name.CompareTo( m2.gameObject.name );
	}

	static int CompareOrderMagnitude( AlbumCardItem m1, AlbumCardItem m2 )
	{
		// The camera is reached through UIManager because this comparer is static.
		float fDistance1	= (UIManager.Inst.ngAlbum.ngAlbumCollection.cameraJobRank.transform.position - m1.transform.position).magnitude;
		float fDistance2	= (UIManager.Inst.ngAlbum.ngAlbumCollection.cameraJobRank.transform.position - m2.transform.position).magnitude;
		return fDistance2.CompareTo(fDistance1);
	}

	/// <summary>
	/// Opens the ending's group card, then turns the carousel to that ending's rank slot, clamped
	/// as in SetTables, overriding the slot chosen by OnCardClick. An unknown index does nothing.
	/// </summary>
	public void ShowJobCollection(int _EndingIndex)
	{
		GameTableStruct.PMO_ENDING_TABLE _infoEnding;
		if( Managers.table.m_tbl_Ending.TryGetValue(_EndingIndex, out _infoEnding) )
		{
			AlbumCardItem card		= dicCardItem[_infoEnding.EGroup];
			OnCardClick(card.gameObject);

			int jobRank				= Mathf.Clamp(_infoEnding.bJobRank-1, 0, card.endingInfos.Length-1);
			FixCard(jobRank);
		}
	}

	public void SetActive_JobRank( bool bShow )
	{
		if( bShow )
		{
			goJobRank.SetActive(true);
			objAlbumBg.SetActive(false);
			// The job-rank background goes to the bottom depth, under the card panels at depths 1
			// to 3.
			uiJobRank_Panel_BG.depth		= 0;
		}
		else
		{
			goJobRank.SetActive(false);
			objAlbumBg.SetActive(true);
		}
	}
}
