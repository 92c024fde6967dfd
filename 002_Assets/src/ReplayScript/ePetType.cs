// 펫 종류 (PET_TABLE.dPetMoveType 1 = 땅)
public enum ePetType
{
	Egg = 0,
	LandPet = 1,
	FlyPet = 2,
}
