/*
 * Spawns floating text popups at a world position and animates them through three timed stages,
 * then destroys them. When an AssetBundleManager exists, Add either instantiates the cached prefab
 * or first loads the "Fonts" bundle. In that case the popup is built in the load callback, which
 * also caches the prefab in a static field. Without that manager, the prefab is loaded from
 * Resources on every call. Awake defines the stages. Each frame, Update asks the current stage
 * whether it is done; if not, it applies that stage's alpha, scale and vertical offset.
 */
using UnityEngine;

public class Damage : MonoBehaviour {

	public GUIText	_guiText;
	public GameObject	goDamage;
	public Vector3	scaleOri;
	public Color	color;
	public Vector3	position;
	
	/// <summary>
	/// Shared by all popups and null until the bundle callback stores it. Every Add made while it
	/// is still null starts its own bundle load.
	/// </summary>
	private static	Object	_damageRes = null;

	public int				state = 0;
	public StateValue[]	stateInfo = null;
	
	public class	damageInfo
	{
		public Vector3	pos;
		public string	text;
		public Color	col;
	}

	public static void	Add(Vector3 position,string text,Color clr) 
	{
		if(AssetBundleManager.Instance)
		{
			if(_damageRes == null)
			{
				// The popup can only be built once the bundle is loaded, so its position, text and
				// color travel to the callback as the load parameter.
				damageInfo	info = new damageInfo();
				info.pos = position;
				info.text = text;
				info.col = clr;
				AssetBundleManager.ObjectLoader.LoadBundleObject("Fonts",funcFontsLoadCompleted,info);
			}
			else
			{
				GameObject	newDamage = (GameObject)GameObject.Instantiate(_damageRes);
				newDamage.name = "Damage_" + text;
				Damage	damage = newDamage.GetComponent<Damage>();
				damage._guiText = newDamage.GetComponent<GUIText>();
				damage._guiText.text = text;
				// Stored in viewport coordinates, where x and y run from 0 to 1 across the screen
				// and z is the distance from the camera; Update places the text there.
				damage.position = Camera.main.WorldToViewportPoint(position);	
				// Color(r, g, b) sets alpha to 1; Update replaces alpha with the stage value each
				// frame.
				damage.color = new Color(clr.r,clr.g,clr.b);
				// Records the starting scale so each stage's scale multiplies it; a stage scale of
				// 2 doubles the text size.
				damage.scaleOri = damage.guiText.transform.localScale;
				damage.goDamage = newDamage;
			}
		}
		else
		{
			GameObject	newDamage = (GameObject)GameObject.Instantiate(Resources.Load("Data/GUI/Fonts/DamageText"));
			newDamage.name = "Damage_" + text;
			Damage	damage = newDamage.GetComponent<Damage>();
			damage._guiText = newDamage.GetComponent<GUIText>();
			damage._guiText.text = text;
			damage.position = Camera.main.WorldToViewportPoint(position);
			damage.color = new Color(clr.r,clr.g,clr.b);
			damage.scaleOri = damage.guiText.transform.localScale;
			damage.goDamage = newDamage;
		}
	}
	
	/// <summary>
	/// When the result is not an ABResource, the parameter is missing, or the prefab is not found,
	/// no popup is made and the cache stays null.
	/// </summary>
	static void	funcFontsLoadCompleted(object res,object param)
	{
		damageInfo	info = param as damageInfo;

		ABResource	abres = res as ABResource;
		if(abres != null)
		{
			if(info != null)
			{
				_damageRes = abres.GetObject("Data/GUI/Fonts/DamageText");
				if(_damageRes)
				{
					GameObject	newDamage = (GameObject)GameObject.Instantiate(_damageRes);
					newDamage.name = "Damage_" + info.text;
					Damage	damage = newDamage.GetComponent<Damage>();
					damage._guiText = newDamage.GetComponent<GUIText>();
					damage._guiText.text = info.text;
					damage.position = Camera.main.WorldToViewportPoint(info.pos);
					damage.color = new Color(info.col.r,info.col.g,info.col.b);
					damage.scaleOri = damage.guiText.transform.localScale;
					damage.goDamage = newDamage;
				}
			}
		}
	}

	// Use this for initialization
	public void	Awake()
	{
		// Three stages with time fields of 0.1, 0.2 and 0.4 seconds. The first uses scale values 8
		// and 1 and alpha values 0.5 and 1. The last uses alpha values 1 and 0 and move values 0
		// and 0.3, so stages run in array order.
		stateInfo = new StateValue[3];
		
		stateInfo[0] = new StateValue();
        stateInfo[0].time = 0.1f;
        stateInfo[0].acceleration = -1;
        stateInfo[0].scale[0] = 8.0f;
        stateInfo[0].scale[1] = 1.0f;
        stateInfo[0].alpha[0] = 0.5f;
        stateInfo[0].alpha[1] = 1.0f;

		stateInfo[1] = new StateValue();
        stateInfo[1].time = 0.2f;
        stateInfo[1].acceleration = 1;
        stateInfo[1].scale[0] = 2.0f;
        stateInfo[1].scale[1] = 2.0f;
        stateInfo[1].alpha[0] = 1.0f;
        stateInfo[1].alpha[1] = 1.0f;
		
		stateInfo[2] = new StateValue();
        stateInfo[2].time = 0.4f;
        stateInfo[2].scale[0] = 2.0f;
        stateInfo[2].scale[1] = 2.0f;
        stateInfo[2].acceleration = 0;
        stateInfo[2].move[0] = 0.0f;
        stateInfo[2].move[1] = 0.3f;
        stateInfo[2].alpha[0] = 1.0f;
        stateInfo[2].alpha[1] = 0.0f;
	}
	
	public void	Start()
	{
		state = 0;
	    // Stage 0 is timed from this frame; later stages get their start time when Update switches
	    // to them.
	    stateInfo[state].m_iStartTime = Time.time;
	}
	
	// Update is called once per frame
	public void	Update()
	{
		// After the last stage the object has only been queued for destruction, so later frames
		// must stop here.
		if(state >= stateInfo.Length)
			return;
		
		if(stateInfo[state].Update() == true)
		{
			state++;
			if(state >= stateInfo.Length)
			{
				// goDamage is the popup's own GameObject, set in Add, so the popup removes itself.
				Destroy(goDamage);
				return;
			}
			// On the frame a stage switches, no alpha, scale or position is applied; the new stage
			// takes effect next frame.
			stateInfo[state].m_iStartTime = Time.time;
		}
		else
		{
			color.a = stateInfo[state].m_fAlpha;
			guiText.material.color = color;
			guiText.transform.localScale = new Vector3(stateInfo[state].m_fScale * scaleOri.x,stateInfo[state].m_fScale * scaleOri.y,1.0f);
			// The offset is added to the viewport y, so it moves the text by a fraction of the
			// screen height.
			guiText.transform.position = new Vector3(position.x,position.y + stateInfo[state].m_fOffsetY,position.z);
		}
	}
}
