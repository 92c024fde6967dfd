/*
 * SetUserInfo stores the opponent's account and family name and fills in both sides' SeSeSe scores
 * and the opponent's picture. OnStart copies these into the kingdom festival manager before asking
 * the ranking screen to start the game, so the game has its opponent. Back closes this view and
 * reopens the ranking.
 */
using UnityEngine;

// 다른 기사단과 대결 확인 화면: 나와 상대의 세세세 점수, 시작하면 상대를 기억하고 세세세 게임을 요청한다
public class UIKFVS2 : NUIBase
{
	public UIButton bt_Start;
	public UIButton bt_Back;
	public UILabel txt_MyName;
	public UILabel txt_MyScore;
	public UILabel txt_EnemyName;
	public UILabel txt_EnemyScore;
	public UITexture tex_Enemy;
	public UIKFRanking uiRanking;

	private string strEnemyID = string.Empty;
	private string strEnemyName = string.Empty;

	public override void Start()
	{
		base.Start();
		EventDelegate.Set(bt_Start.onClick, OnStart);
		EventDelegate.Set(bt_Back.onClick, OnBack);
		Show(false);
	}

	/// <summary>
	/// Call this before OnStart; otherwise the empty ID and name set at construction are handed on.
	/// </summary>
	public void SetUserInfo(revPck_KFFriendFeature recv, KFScoreItem item)
	{
		strEnemyID = recv.strAccount;
		strEnemyName = item.GetFamilyName();

		txt_MyName.text = Managers.FamilyData.FamilyName;
		txt_MyScore.text = Managers.kingdomFestival.GetMyScore(eKFGameType.SeSeSe).ToString();
		txt_EnemyName.text = strEnemyName;
		txt_EnemyScore.text = item.friendData.GetKFScore(eKFGameType.SeSeSe).ToString();
		tex_Enemy.mainTexture = item.uiTexture.mainTexture;
	}

	void OnStart()
	{
		ClaySoundManager.Inst.Play("click");
		Managers.kingdomFestival.strEnemyID = strEnemyID;
		Managers.kingdomFestival.strEnemyName = strEnemyName;
		Managers.kingdomFestival.texEnemyIcon = tex_Enemy.mainTexture;
		uiRanking.StartGame(eKFGAME.SESESE);
		Show(false);
	}

	void OnBack()
	{
		ClaySoundManager.Inst.Play("click");
		Show(false);
		uiRanking.Show(true);
	}
}
