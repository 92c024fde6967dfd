/*
 * Same layout as revPck_PetLoadPetFood, but listing PetHelp entries instead.
 */
using System.Collections.Generic;

// szAccount 집의 펫 도움
public class revPck_PetLoadPetHelp
{
	public byte byAccountLen;
	public string szAccount;
	public byte byCount;
	public List<PetHelp> listPetHelp = new List<PetHelp>();
}
