/*
 * Shows a chat bubble for ten seconds after SetText. Each frame the background is kept five units
 * taller than the text, and the bubble clears and hides itself when the time runs out.
 */
using UnityEngine;

public class InlineChatting : MonoBehaviour {
	private const float	MAXTIME = 10.0f;

	[HideInInspector]
	public float hideTime;

	// 텍스팅 위치 컨트롤
	public UILabel label;
	public UISprite bg;

	/// <summary>
	/// For example, a bg height of 40 puts the next bubble 45 units lower.
	/// </summary>
	public Vector3 NextPosition { get { return (transform.localPosition - new Vector3(0f, (float)(bg.height + 5))); } }

	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		bg.height = label.height + 5;
		hideTime -= Time.deltaTime;
		if(hideTime < 0f)
		{
			this.Init();
		}
	}

	public void Init()
	{
		hideTime = 0f;
		label.text = string.Empty;
		bg.height = label.height + 5;
		this.gameObject.SetActive(false);
	}

	public void SetText(string text)
	{
		hideTime = MAXTIME;
		this.gameObject.SetActive(true);

		label.text = text;
	}
}
