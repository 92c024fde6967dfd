/*
 * Holds SystemEventInfo entries with a four-byte count in front.
 */
using System.Collections.Generic;

public class revPck_SystemEventLoadComplete
{
	public int dwCount;
	public List<SystemEventInfo> systemEventList = new List<SystemEventInfo>();
}
