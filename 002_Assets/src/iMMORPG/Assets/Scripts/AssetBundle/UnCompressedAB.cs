/*
 * Opens a bundle from a file under persistentDataPath, with the relative path resolved by
 * AssetBundleManager.GetAssetURL. If the file cannot be opened, it falls back to an ABResource and
 * sets reDownload, and IsDone and GetAB then defer to that resource. An empty path leaves both
 * sources null, so IsDone is true and GetAB returns null. Close releases whichever source was
 * used, and the finalizer calls it if nobody else did.
 */
using UnityEngine;

public class UnCompressedAB
{
	private AssetBundle assetbundle = null;
	private string szBundleName = "";
	private ABResource abRes = null;
	private bool _close = false;
    private bool reDownload = false; //캐시가 깨졌으면 다시 찾아온다.

	public UnCompressedAB(string szBundleName)
	{
		this.szBundleName = szBundleName;

		string bundlePath = AssetBundleManager.Instance.GetAssetURL(szBundleName);

		if( bundlePath == string.Empty ) return;

        bundlePath = Application.persistentDataPath + "/" + bundlePath;
        assetbundle = AssetBundle.CreateFromFile(bundlePath);
        if (assetbundle == null)
        {
            abRes = new ABResource(szBundleName);
            reDownload = true;
        }
	}
	~UnCompressedAB()
	{
		if (!_close)
			Close();
	}

	public void Close()
	{
		_close = true;
		// The fallback resource takes precedence; the file bundle is unloaded with false, so
		// objects already loaded from it survive.
		if (abRes!=null) 
		{
			abRes.Close();
        }
        else if (assetbundle != null)
        {
            this.assetbundle.Unload(false);
        }
	}

	public bool IsDone()
	{
        if (reDownload)
        {
            if (abRes != null) return abRes.IsDone();
        }
        return true;
	}

    public AssetBundle GetAB()
    {
        if (reDownload)
        {
            if (abRes != null) return abRes.assetBundle;
        }
        return this.assetbundle;
    }
}
