/*
 * Loads one asset bundle asynchronously through WWW, choosing in the constructor between the saved
 * file and the web address, or failing at once when the manager gives no URL. Callers poll IsDone
 * until it returns true. Only then is the bundle taken from the WWW, which is disposed. The
 * GetObject overloads then read from the bundle, and Close unloads it.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

// 에셋번들 하나를 비동기로 읽어 오브젝트를 꺼내준다.
// 받아둔 파일(persistentDataPath/<경로>)이 있으면 파일에서, 없으면 웹에서 읽는다.
public class ABResource
{
	string szBundleName;
	WWW www;
	AssetBundle bundle;
	bool bDone;

	public bool bEx;	// 번들을 찾지 못했거나 읽기 실패

	public string BundleName { get { return szBundleName; } }
	public AssetBundle assetBundle { get { return bundle; } }

	public ABResource(string szBundleName) : this(szBundleName, false) { }

	// bLocalOnly: 받아둔 번들 안의 오브젝트만 읽는다 (웹에서 받지 않음)
	public ABResource(string szBundleName, bool bLocalOnly)
	{
		this.szBundleName = szBundleName;

		string szURL = AssetBundleManager.Instance.GetAssetURL(szBundleName);
		if (szURL == string.Empty)
		{
			bEx = true;
			bDone = true;
			return;
		}

		string szLocal = Application.persistentDataPath + "/" + szURL;
		if (System.IO.File.Exists(szLocal))
			www = new WWW("file://" + szLocal);
		else if (!bLocalOnly)
			www = new WWW(AssetBundleManager.Instance.webAddr + szURL);
		else
		{
			bEx = true;
			bDone = true;
		}
	}

	// 빈 번들 (이름 없는 씬)
	public ABResource(bool bEmpty)
	{
		szBundleName = string.Empty;
		bundle = AssetBundle.CreateFromMemoryImmediate(new byte[0]);
		bDone = true;
	}

	public bool IsDone()
	{
		if (bDone)
			return true;

		// Once bDone is set, www is never read again, so this runs only while the download is
		// pending. False means the caller should poll again later.
		if (!www.isDone)
			return false;

		if (www.error != null)
			bEx = true;
		else
			bundle = www.assetBundle;

		www.Dispose();
		www = null;
		bDone = true;
		return true;
	}

	/// <summary>
	/// All three getters give null until IsDone has returned true without an error, and also after
	/// Close.
	/// </summary>
	public Object GetObject()
	{
		return bundle != null ? bundle.mainAsset : null;
	}

	public Object GetObject(string szObjectName)
	{
		return bundle != null ? bundle.Load(szObjectName) : null;
	}

	public Object GetObject(string szObjectName, Type t)
	{
		return bundle != null ? bundle.Load(szObjectName, t) : null;
	}

	public void Close()
	{
		if (bundle != null)
			bundle.Unload(false);
		bundle = null;
	}
}
