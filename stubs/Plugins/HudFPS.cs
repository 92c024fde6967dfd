// Stand-in for HUDFPS (Unify community wiki script): measures frames per second over an interval and shows the figure.
using UnityEngine;

public class HudFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public float fps;

	float accum;
	int frames;
	float timeleft;

	void Start() { timeleft = updateInterval; }

	void Update()
	{
		timeleft -= Time.deltaTime;
		if (Time.deltaTime > 0f) accum += Time.timeScale / Time.deltaTime;
		++frames;
		if (timeleft <= 0f)
		{
			fps = accum / frames;
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	void OnGUI() { GUI.Label(new Rect(5f, 5f, 100f, 25f), fps.ToString("F2") + " FPS"); }
}
