// 풀에서 꺼낸 클레이가 어느 프리팹인지
public class ClayObjInfo
{
	public string prefabName;

	public ClayObjInfo(string prefabName)
	{
		this.prefabName = prefabName;
	}
}
