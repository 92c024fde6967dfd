/*
 * Provides one persistent full-screen loading image that survives scene loads, reached through
 * Inst. Inst finds or creates the "__Loading" object, and Init runs only when Inst creates it,
 * building a top-depth panel with a 1280×720 texture. StartCoroutineTextureLoading loads the two
 * images once, and LoadingImg2 shows or hides the object with a random one of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
	로딩 이미지
*/
public class UIKFLoading : MonoBehaviour 
{
	private static UIKFLoading instance;
	
	private bool		  	bInit = false;
	
	private UITexture		uiTexture;
    private Texture[]   	texture;
	private bool 			bLoading;
	
	string[] uiTexName = { "KFUILoading03_png", 
						   "KFUILoading04_png" };

	public static UIKFLoading Inst
	{
		get
		{
			// A found "__Loading" object gets the component but not Init, so its caller must call
			// Init.
			if(instance == null)
			{
				GameObject ob = GameObject.Find("__Loading");
				if (ob)
					instance = ob.AddComponent<UIKFLoading>();
				else
				{
					instance = new GameObject("__Loading").AddComponent<UIKFLoading>();
					instance.Init();
				}
			}
			return instance;
		}		
	}
	
	void Awake()
	{
		DontDestroy();
	}
	
	public void Init()
	{
		if(bInit == false)
		{
			bInit = true;
			
			UIPanel uiPanel = gameObject.AddComponent<UIPanel>();
			uiPanel.depth = 99999998;
			
			uiTexture = new GameObject("UILoading1").AddComponent<UITexture>();
			uiTexture.transform.parent = transform;
			uiTexture.transform.localPosition = Vector3.zero;
			uiTexture.mainTexture = null;
			uiTexture.width = 1280;
			uiTexture.height = 720;
			NGUITools.SetLayer(gameObject, 9);
		}

		// Stretches vertically to keep 16:9 coverage and never shrinks below 1. At 1280×720 the
		// scale is 1.0; at 1024×768 it is 0.75 × 1.777… ≈ 1.33.
		float	scale = Mathf.Max((float)Screen.height / Screen.width * 1.7777777f, 1);
		transform.localScale = new Vector3(1, scale, 1);
	}

    public void DontDestroy()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void DestroyLoadingImg()
    {
        for (int i = 0; i < uiTexName.Length; i++)
        {
            texture[i] = null;
			AssetBundleManager.ObjectLoader.RemoveObject(uiTexName[i]);
        }
		
        texture = null;
        Destroy(gameObject);
    }

    public void LoadingImg2(bool visible)
    {
        gameObject.SetActive(visible);

        if (visible)
        {
            // Integer Range excludes the upper bound, so this yields 0 or 1. If that image is not
            // loaded yet, the previous texture stays.
            int temp = UnityEngine.Random.Range(0, 2);

            if (texture != null && texture[temp] != null)
            {
                uiTexture.mainTexture = texture[temp];
            }
        }
    }

    public void StartCoroutineTextureLoading()
    {
        // The array doubles as a loaded-once flag; a second call does nothing.
        if (texture != null)
            return;

        texture = new Texture[uiTexName.Length];

        for (int i = 0; i < uiTexName.Length; i++)
        {
            StartCoroutine(Load(uiTexName[i], i));
        }
    }

    IEnumerator Load(string name, int index)
    {
		// bLoading makes each coroutine wait until the previous one has issued its load call.
		while(bLoading == true)
		{
			yield return null;
		}
		
		bLoading = true;
		AssetBundleManager.ObjectLoader.LoadObject(name, (param1, param2) =>
		{
	        Texture		tex = param1 as Texture;
			if(tex != null)
			{
			    texture[index] = tex;
			}
		}, null);
		bLoading = false;
    }
	
	void OnDestroy()
	{
		instance = null;
	}
}
