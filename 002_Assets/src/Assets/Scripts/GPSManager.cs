/*
 * Lazily creates one GPSManager object that survives scene loads. The coroutine waits up to 20
 * seconds for the location service, sends the position only if the service is running, stops the
 * service, and then asks for the nearby list.
 */
using System.Collections;
using UnityEngine;

// 위치 서비스를 켜서 내 위치를 서버에 올리고 주변 친구 목록을 받는다 ("GPSManager" 오브젝트)
public class GPSManager : MonoBehaviour
{
	static GPSManager _inst;

	public static GPSManager Instance
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("GPSManager");
				DontDestroyOnLoad(go);
				_inst = go.AddComponent<GPSManager>();
			}
			return _inst;
		}
	}

	public void GpsStart()
	{
		// Stopping by name first keeps a second call from running two lookups at once.
		StopCoroutine("StartLocation");
		StartCoroutine("StartLocation");
	}

	IEnumerator StartLocation()
	{
		Input.location.Start();

		float fWait = 20f;
		while (Input.location.status == LocationServiceStatus.Initializing && fWait > 0f)
		{
			yield return new WaitForSeconds(1f);
			fWait -= 1f;
		}

		if (Input.location.status == LocationServiceStatus.Running)
		{
			sendPck_GpsUpdate pck = new sendPck_GpsUpdate();
			pck.fLatitude = Input.location.lastData.latitude;
			pck.fLongitude = Input.location.lastData.longitude;
			Managers.Packet.sendGpsUpdate(pck);
		}
		Input.location.Stop();

		Managers.Packet.sendGpsLoad(0);
	}
}
