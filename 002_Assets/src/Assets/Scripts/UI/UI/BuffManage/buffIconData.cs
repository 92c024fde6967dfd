/*
 * Holds display data for one buff icon, built either from a fixed state icon with a Korean label
 * or from a buff table id. For the table-id form, the type is the id plus five, and the usage and
 * tooltip come from TableHelper. The name stays null in that case.
 */
using UnityEngine;

public class buffData
{
	public int dwBuffID;
	public string name;
	public int data;
	public int max;
	public int buffType;
    public byte buffUsage;
	public string szToolTip;
	/// <summary>
	/// Returns the buff id, which is -1 for icons built from a state type.
	/// </summary>
	public int index { get { return dwBuffID; } }
	
	public buffData(int data,int max,BuffIcon buffType)
	{
		// Marks state-type icons with id -1, since they do not come from the buff table.
		dwBuffID = -1;
		this.data = data;
		this.max = max;
		this.buffType = (int)buffType;
		name = GetNameByType(buffType);
	}

	public buffData(int data, int dwBuffID)
	{
		this.dwBuffID = dwBuffID;
		this.data = data;
		buffType = ConvertBuffIndex(dwBuffID);
		buffUsage = TableHelper.GetBuffUsage(dwBuffID);
		szToolTip = TableHelper.GetBuffIconToolTip(dwBuffID);
	}
	
	private int ConvertBuffIndex(int dwBuff)
	{
		// For example, buff id 3 gives type 8; the comparer sorts by this value.
		return 5 + dwBuff;
	}
	
	private string GetNameByType(BuffIcon type)
	{
		switch(type)
		{

		case BuffIcon.eDiseaseState:
			return "질병";

		case BuffIcon.eDegradationState:
			return "불량";

		case BuffIcon.eLoveState:
			return "연애";

		case BuffIcon.eMisdeedState:
			return "비행";

		case BuffIcon.eStressState:
			return "스트레스";
			
		// State types without a label get an empty name.
		default:
			return string.Empty;
		}
	}

}
