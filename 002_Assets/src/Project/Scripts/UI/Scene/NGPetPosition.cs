/*
 * Shows the placement object, marks it enabled and hands the pet to its item; EndPosition hides it
 * and clears the flag.
 */
using UnityEngine;

public class NGPetPosition : MonoBehaviour
{
	public NGPetPositionItem	positionItem;

	public bool					bEnable;

	public void SetPetData( NGPet data )
	{
		bEnable = true;
		gameObject.SetActive( true );

		if( positionItem )
			positionItem.SetPetData( data );
	}

	public void EndPosition()
	{
		bEnable = false;
		gameObject.SetActive( false );
	}
}
