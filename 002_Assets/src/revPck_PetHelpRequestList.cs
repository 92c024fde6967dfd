using System.Collections.Generic;

// 펫 도움을 요청한 친구들
public class revPck_PetHelpRequestList
{
	/// <summary>
	/// byCount is a byte kept apart from the list, so it counts at most 255.
	/// </summary>
	public byte byCount;
	public List<PetHelpRequest> listPetHelpRequest = new List<PetHelpRequest>();
}
