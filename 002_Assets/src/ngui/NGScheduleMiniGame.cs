/*
 * Keeps the running rewards of a schedule mini-game in static fields shared by all instances.
 * SetMiniGameData stores the table row and mini-game kind and resets the totals.
 * AddScheduleMiniGame rolls rewards on each call, but only for the sword mini-game, and OnTouch
 * adds the counts of touched ScheduleMiniGame buttons. sendPckMiniGameResult packs the totals into
 * one result packet and sends nothing when all of them are zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGScheduleMiniGame : MonoBehaviour
{
	public ScheduleMiniGame			baseScheduleMiniGame;
	static GameTableStruct.SCHEDULE_TABLE tbl = null;
	
	static bool			bBoxCount1 = true;
	static bool			bBoxCount2 = true;
	static byte			byMiniGame;
	static int			nMoney;
	static int			nSpirit;
	static int			nBoxCount1;
	static int			nBoxCount2;
	
	
	List<ScheduleMiniGame>	listScheduleMiniGame = new List<ScheduleMiniGame>();
	
	const int GOLD = 0;
	const int SPIRIT = 1;
	const int BOX1 = 2;
	const int BOX2 = 3;
	
	const int	MANY_COUNT = 2;

	public void AddScheduleMiniGame()
	{
		if(byMiniGame != (byte)E_MINIGAME.SWORD)
			return;

		if(tbl == null) return;

		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
		
		bool isAutoPlay = NGBuff.HaveConcentrationBuff();
		
		// Each box can be won by a roll at most once between resets, because winning clears its
		// flag.
		if(bBoxCount2 && tbl.dwbminig != 0)
		{
			if(IsProbability(tbl.wbgetsize))
			{
				bBoxCount2 = false;
				nBoxCount2 = 1;
			}
		}

		if(bBoxCount1 && tbl.dwaminig != 0 && IsProbability(tbl.wagetsize))
		{
			bBoxCount1 = false;
			nBoxCount1 = 1;
		}

		if(tbl.dwforceofspirit != 0 && IsProbability(tbl.wcgetsize))
		{
			nSpirit++;
		}

		// Two gold rolls per call. When bygoldg is set, a successful roll adds ten times
		// woncereward; any other pass adds woncereward. With woncereward 5 and one success, a call
		// adds 55.
		for(int i = 0; i < MANY_COUNT; i++)
		{
			if(tbl.bygoldg != 0)
			{
				if(IsProbability(tbl.wsuccesssize))
				{
					nMoney += tbl.woncereward * 10;
					continue;
				}
			}
	
			nMoney += tbl.woncereward;
		}

	}

	bool IsProbability(int numberMax)
	{
		// Range(0, 10000) yields 0..9999, so numberMax 2500 passes on 2501 of 10000 values.
		return UnityEngine.Random.Range(0, 10000) <= numberMax;
	}

	void Update()
	{
		for(int i = 0; i < listScheduleMiniGame.Count; )
		{
			if(listScheduleMiniGame[i].gameObject.activeSelf == false)
			{
				Destroy(listScheduleMiniGame[i].gameObject);
				listScheduleMiniGame.RemoveAt(i);
				// At most one finished object is removed per frame.
				break;
			}
			
			i++;
		}
	}

	public static void SetMiniGameData(GameTableStruct.SCHEDULE_TABLE _tbl, byte _byMiniGame)
	{
		tbl = _tbl;
		byMiniGame = _byMiniGame;
		
		nMoney			= 0;
		nSpirit			= 0;
		nBoxCount1		= 0;
		nBoxCount2		= 0;
		
		bBoxCount1 = true;
		bBoxCount2 = true;
	}

	public void sendPckMiniGameResult()
	{
		if(tbl == null) return;
		
		if(nMoney != 0 || nSpirit != 0 || nBoxCount1 != 0 || nBoxCount2 != 0)
		{
			sendPck_ScheduleResultMiniGame _pck = new sendPck_ScheduleResultMiniGame();
			_pck.wMoney = (short)nMoney;
			_pck.wFamilyPoint = 0;
			_pck.byBoxCount1 = (byte)nBoxCount1;
			_pck.byBoxCount2 = (byte)nBoxCount2;
			_pck.byEggItemCount = (byte)nSpirit;
			
			if(Managers.Packet != null)
				Managers.Packet.sendScheduleMiniGameResult(_pck);
		}
	}
	
	public void OnTouch()
	{
		if(!UIButton.current)
			return;
		
		// Disabling the button keeps the same button from counting twice.
		UIButton.current.enabled = false;
		ScheduleMiniGame script = UIButton.current.gameObject.GetComponent<ScheduleMiniGame>();
		if(script)
		{
			switch(script.index)
			{
			case GOLD:
				nMoney += script.count;
				break;
			case SPIRIT:
				nSpirit += script.count;
				break;
			case BOX1:
				nBoxCount1 += script.count;
				break;
			case BOX2:
				nBoxCount2 += script.count;
				break;
			}
		}
	}
}
