// Stand-in for the Prime31 Etcetera plug-in (Android): the device's web view, progress dialog and photo gallery.
// A web view opens its address as the device would (Application.OpenURL records it); a dialog has no screen here and
// is logged; saving to the gallery really copies the picture into the player's gallery folder.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showWebView(string url) { Application.OpenURL(url); }

	public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton) { Application.OpenURL(url); }

	public static void showProgressDialog(string title, string message) { Debug.Log("[progress dialog] " + title + " " + message); }

	public static void hideProgressDialog() { Debug.Log("[progress dialog] hidden"); }

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto)) return false;
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		string name = Path.GetFileName(title);
		if (Path.GetExtension(name) == string.Empty) name += Path.GetExtension(pathToPhoto);
		File.Copy(pathToPhoto, Path.Combine(gallery, name), true);
		return true;
	}
}
