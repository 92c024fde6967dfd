/*
 * The house account comes first, then a byte-counted list of PetFood.
 */
using System.Collections.Generic;

// szAccount 집의 펫 먹이
public class revPck_PetLoadPetFood
{
	public byte byAccountLen;
	public string szAccount;
	public byte byCount;
	public List<PetFood> listPetFood = new List<PetFood>();
}
