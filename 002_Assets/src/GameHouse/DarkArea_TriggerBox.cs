/*
 * Cross-fades the scene's directional light between a basic and a dark lighting set when the local
 * player moves into or out of this trigger. Start finds the light by name and copies the inspector
 * values into two AreaInfo records. The trigger handlers flip bInDarkArea and restart a timer, and
 * Update blends from the old set to the new one over fBlendTime seconds.
 */
using UnityEngine;

public class DarkArea_TriggerBox : MonoBehaviour 
{
	bool bInDarkArea = false;
	
	bool bStartChange = false;
	float fCurChangeTime = 0;
	
	public Color basicColor = _Color(196, 196, 196);
	public float basicIntensity = 0.5f;
	public float basicStrength = 0.75f;
	public float basicProjectionShadow = 0.62f;
	
	public Color darkColor = _Color(110, 120, 160);
	public float darkIntensity = 0.3f;
	public float darkStrength = 0.5f;
	public float darkProjectionShadow = 0.9f;
	
	public float fBlendTime = 0.5f;
	
	const float fAreaIncrease = 0.01f;
	float fAdd = 0.0f;
	
	Light directional_light = null;
	
	public class AreaInfo
	{
		public Color areaCol;
		public float intensity;
		public float strength;
		public float projectionShadow;
	}
	
	AreaInfo darkArea = null, basicArea = null;
	
	/// <summary>
	/// Takes channels in 0-255 units with full alpha; for example 196 becomes about 0.769.
	/// </summary>
	static Color _Color(float r, float g, float b)
	{
		return new Color(r/255.0f, g/255.0f, b/255.0f, 1.0f);
	}
	
	void Start()
	{
		// If no object has this name, the light stays null and the trigger handlers never start a
		// change, so SetEnv is never reached without a light.
		GameObject pObj = GameObject.Find("Directional light");
        if ((bool)pObj)
        {
		    directional_light = pObj.GetComponent<Light>();
        }
		
		// Values are copied once here, so inspector edits made after Start do not change the
		// blend.
		basicArea = new AreaInfo();
		basicArea.areaCol = basicColor;
		basicArea.intensity = basicIntensity;
		basicArea.strength = basicStrength;
		basicArea.projectionShadow = basicProjectionShadow;
		
		// 파란색
		darkArea = new AreaInfo();
		darkArea.areaCol = darkColor;
		darkArea.intensity = darkIntensity;
		darkArea.strength = darkStrength;
		darkArea.projectionShadow = darkProjectionShadow;
	}
	
	void Update()
	{
		if (bStartChange)
		{
			// The blend factor runs from 0 to 1 over fBlendTime; with 0.5 seconds, 0.25 seconds in
			// gives 0.5, halfway between the sets.
			if (bInDarkArea)
				SetEnv(basicArea, darkArea, Mathf.Clamp01(fCurChangeTime / fBlendTime));
			else
				SetEnv(darkArea, basicArea, Mathf.Clamp01(fCurChangeTime / fBlendTime));
				
			// The check comes after SetEnv, so the last frame applies factor 1 and the light ends
			// exactly on the target set.
			if (fCurChangeTime >= fBlendTime)
				bStartChange = false;
			else
				fCurChangeTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Without AssetBundleManager.Instance any collider starts the change; with it, only the local
	/// player's collider does. The bInDarkArea guard stops repeated enters from restarting the
	/// blend.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		fAdd = fAreaIncrease;

        // 현재 다크 에어리어 상태가 아니라면
		if (bInDarkArea == false)
		{
            if ((bool)directional_light)
            {
                if ((bool)AssetBundleManager.Instance)
                {
                    EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
                    if (myself != null)
                    {
                        if (myself.m_Collider == collider)
                        {
                            bStartChange = true;
                            bInDarkArea = true;
                            fCurChangeTime = 0;
                        }
                    }
                }
                else
                {
                    bStartChange = true;
                    bInDarkArea = true;
                    fCurChangeTime = 0;
                }
            }
        }
	}
	
	/// <summary>
	/// Mirrors entry. A change that starts mid-blend restarts from the full source values, not from
	/// the light's current ones.
	/// </summary>
	void OnTriggerExit(Collider collider)
	{
		fAdd = -fAreaIncrease;

        // 현재 다크 에어리어 상태라면
		if (bInDarkArea == true)
		{
			if ((bool)directional_light)
            {
                if ((bool)AssetBundleManager.Instance)
                {
                    EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
                    if (myself != null)
                    {
                        if (myself.m_Collider == collider)
                        {
                            bStartChange = true;
                            bInDarkArea = false;
                            fCurChangeTime = 0;
                        }
                    }
                }
                else
                {
                    bStartChange = true;
                    bInDarkArea = false;
                    fCurChangeTime = 0;
                }

            }
		}
	}
	
	/// <summary>
	/// Blends only color, intensity and shadow strength, with delta between 0 and 1.
	/// </summary>
	void SetEnv(AreaInfo src, AreaInfo dest, float delta)
	{
		directional_light.color = Color.Lerp(src.areaCol, dest.areaCol, delta);
		directional_light.intensity = Mathf.Lerp(src.intensity, dest.intensity, delta);
		directional_light.shadowStrength = Mathf.Lerp(src.strength, dest.strength, delta);
	}
}
