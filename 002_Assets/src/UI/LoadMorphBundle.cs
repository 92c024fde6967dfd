/*
 * Caches morph objects by name. AddMorph sets the current morph and loads only names not yet
 * cached, and a failed load stores nothing.
 */
using System.Collections.Generic;
using UnityEngine;

// 캐릭터 얼굴 모프 애니메이션: 애니메이션 이름의 번들을 읽어 두고 현재 모프로 건다
public class LoadMorphBundle : MonoBehaviour
{
	public bool bInitMorph;
	public string szCurMorph;

	GameObject goTarget;
	Dictionary<string, Object> dicMorph = new Dictionary<string, Object>();

	public void Setup(GameObject go)
	{
		goTarget = go;
		bInitMorph = true;
	}

	public void AddMorph(string szMorph)
	{
		szCurMorph = szMorph;
		// A name whose load is still pending is not cached yet, so a repeat call starts another
		// load.
		if (!dicMorph.ContainsKey(szMorph))
			AssetBundleManager.ObjectLoader.LoadObject(szMorph, funcMorphLoadCompleted, szMorph);
	}

	void funcMorphLoadCompleted(object res, object param)
	{
		if (res != null)
			dicMorph[(string)param] = res as Object;
	}

	public void ClearMorph()
	{
		szCurMorph = null;
		dicMorph.Clear();
	}
}
