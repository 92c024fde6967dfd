// 내 위치
public class sendPck_GpsUpdate
{
	/// <summary>
	/// A float keeps about seven digits. Near 127 degrees its step is about 0.0000076 degrees,
	/// under a metre.
	/// </summary>
	public float fLatitude;
	public float fLongitude;
}
