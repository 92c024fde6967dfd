/*
 * Fills one row of a festival roster or ranking list from an Athlete. Init clears the row, and
 * SetAthlete stores the athlete and sets its face, name and defeat state. SetRankingData reads
 * that stored athlete, so it must be called after SetAthlete. When the captured face texture is
 * not ready yet, the row polls for it every half second.
 */
using UnityEngine;

public class AthleteItem : MonoBehaviour
{
	public UISprite spriteBG;
	public UILabel labelRank;
	public UISprite spriteFace;
	public UITexture textureFace;
	public UILabel labelName;
	public GameObject goWin;
	public GameObject goLose;
	public UILabel labelScore1;
	public UILabel labelScore2;
	public UILabel labelScore3;
	public UISprite spritePicture;

	/// <summary>
	/// Copied from athlete.dead by SetAthlete, where a nonzero value means the athlete was
	/// defeated.
	/// </summary>
	[HideInInspector] public byte nDead;
	[HideInInspector] public int bitLine;
	private Athlete athlete;

	public void Init()
	{
		if (labelName)
			labelName.text = string.Empty;

		if (spriteFace)
			spriteFace.spriteName = string.Empty;

		if (goWin)
			goWin.SetActive(false);

		if (goLose)
			goLose.SetActive(false);

		if (labelRank)
			labelRank.text = string.Empty;

		if (labelScore1)
			labelScore1.text = string.Empty;

		if (labelScore2)
			labelScore2.text = string.Empty;

		if (labelScore3)
			labelScore3.text = string.Empty;

		if (spritePicture)
			spritePicture.spriteName = string.Empty;
	}

	public void SetAthlete(Athlete athlete)
	{
		this.athlete = athlete;
		// Ids below 10000 show the captured texture in FestivalData.myFaceTex instead of a table
		// sprite, and the sprite is blanked.
		if (athlete.id < 10000)
		{
			if (spriteFace)
				spriteFace.spriteName = string.Empty;

			if (textureFace)
			{
				if (FestivalData.myFaceTex == null)
					InvokeRepeating("SetChildFace", 0.5f, 0.5f);
				else
					textureFace.mainTexture = FestivalData.myFaceTex;

				if (athlete.dead == 0)
					textureFace.color = Color.white;
				else
					textureFace.color = UICommon.Color(64, 64, 64, 255);
			}
		}
		else if (spriteFace)
		{
			if (textureFace)
				textureFace.mainTexture = null;
			spriteFace.spriteName = athlete.faceName;
			if (athlete.dead == 0)
				spriteFace.color = Color.white;
			else
				spriteFace.color = UICommon.Color(64, 64, 64, 255);
		}

		if (goLose)
			goLose.SetActive((athlete.dead == 0) ? false : true);

		if (labelName)
			labelName.text = athlete.name;

		nDead = athlete.dead;
	}

	public void SetRankingData(FestivalType festivalType, int rank)
	{
		if (labelRank)
			labelRank.text = rank.ToString();

		switch (festivalType)
		{
		// Battle rankings show only the rank number.
		case FestivalType.BATTLE:
			break;
		case FestivalType.PICTURE:
			if (labelScore1)
				labelScore1.text = athlete.score.ToString();

			if (spritePicture)
				spritePicture.spriteName = string.Format("UI_harvest_art0{0}", athlete.picIndex);
			break;
		case FestivalType.DANCE:
			if (labelScore1)
				labelScore1.text = athlete.score1.ToString();
			
			if (labelScore2)
				labelScore2.text = athlete.score2.ToString();
			
			if (labelScore3)
				labelScore3.text = athlete.score.ToString();
			break;
		case FestivalType.COOKING:
			if (labelScore1)
				labelScore1.text = athlete.title;

			if (labelScore2)
				labelScore2.text = athlete.score.ToString();
			break;
		}
	}

	public void SetChildFace()
	{
		// This returns without cancelling, so the repeating invoke keeps calling until the texture
		// exists.
		if (FestivalData.myFaceTex == null)
			return;
		
		if (textureFace)
			textureFace.mainTexture = FestivalData.myFaceTex;

		if (labelName)
			labelName.text = Managers.FamilyData.child.name;

		if (spriteFace)
			spriteFace.spriteName = string.Empty;

		CancelInvoke("SetChildFace");
	}
}
