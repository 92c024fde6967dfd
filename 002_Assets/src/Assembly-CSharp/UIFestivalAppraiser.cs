/*
 * Shows or hides the panel, and when shown gives all four appraisers the same ranking, time and
 * success flags, with talk indexes rndName through rndName+3 from a random start of 0 to 3.
 */
using UnityEngine;

public class UIFestivalAppraiser : MonoBehaviour
{
	[HideInInspector]
	public bool bTypeSuccess;
	[HideInInspector]
	public bool bSuccess;
	public AppraiserItem[] appraisers = new AppraiserItem[4];
	[HideInInspector]
	public int nRanking = -1;
	[HideInInspector]
	public int nTime = 3;

	public void Show(bool bShow)
	{
		gameObject.SetActive( bShow );
		if( !bShow ) 
			return;

		int rndName = Random.Range( 0, 4 );
		for( int i=0; i<4; i++ )
		{
			appraisers[i].SetTalk( nRanking, nTime, bTypeSuccess, bSuccess, rndName + i );
		}
	}
}
