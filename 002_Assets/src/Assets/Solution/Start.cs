/*
 * Records the screen size at startup and, on screens wider than 1280, switches to a 1280-wide
 * resolution with the same aspect ratio. It then waits briefly before starting the game. Either
 * path ends in GameStart, which adds the audio, login and packet components to one object.
 */
using UnityEngine;
using System.Collections;

public class StartTask : MonoBehaviour 
{
    void Awake()
    {
    }

	// Use this for initialization
	void Start () 
    {
        Managers.deviceWidth = Screen.width;
        Managers.deviceHeight = Screen.height;
        if (Screen.width > 1280)
        {
            // Keeps the aspect ratio at width 1280: for 1920x1080 the height is 1280 * 1080 / 1920
            // = 720, and both scale factors become 1.5.
            float fNewHeight = 1280.0f * ((float)Screen.height / (float)Screen.width);
            Managers.scaleFactorWidth = Managers.deviceWidth / 1280.0f;
            Managers.scaleFactorHeight = Managers.deviceHeight / fNewHeight;

			Screen.SetResolution(1280, (int)fNewHeight, true);

            StartCoroutine(ChangeResolution());
        }
        else
        {
            GameStart();
            KakaoManager.Instance.CallAppStart();
        }
    }

    IEnumerator ChangeResolution()
    {
        yield return new WaitForSeconds(0.1f); //화면 갱신이 되기 전에 실행되므로...

        GameStart();
        KakaoManager.Instance.CallAppStart();
    }

    void GameStart()//Init
    {
        // An existing object is reused, so the three components are added to it rather than to a
        // new object.
        GameObject go = GameObject.Find("KakaoManager");
        if (go == null)
        {
            go = new GameObject("KakaoManager");
        }
        go.AddComponent( typeof (AudioManager));
        go.AddComponent(typeof(KakaoManager));
        go.AddComponent( typeof (PacketHandler));        
    }
}
