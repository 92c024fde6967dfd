// Stand-in for the UniWebView plug-in: an in-app web view. Nothing is drawn or fetched here; the view keeps its url,
// insets and visibility, and raises its events the way the native side does: a "uniwebview://" link reaches
// OnReceivedMessage, and the device's back button (Escape) asks OnWebViewShouldClose before the view closes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public bool backButtonEnable = true;
	public bool showSpinnerWhenLoading = true;
	public string currentUrl;
	public bool visible;

	public void SetShowSpinnerWhenLoading(bool show) { showSpinnerWhenLoading = show; }
	public void Load() { currentUrl = url; }
	public void Show() { visible = true; }
	public void Hide() { visible = false; }

	// What the native side sends when the page opens a "uniwebview://path?key=value" link.
	void ReceivedMessage(string rawMessage)
	{
		if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
	}

	// What the native side sends when the user closes the view (back button): the game may keep it open.
	void WebViewDone(string message)
	{
		if (OnWebViewShouldClose == null || OnWebViewShouldClose(this))
		{
			Hide();
			Destroy(this);
		}
	}

	void Update()
	{
		if (visible && backButtonEnable && Input.GetKeyDown(KeyCode.Escape)) WebViewDone(string.Empty);
	}
}

public struct UniWebViewMessage
{
	public string rawMessage;
	public string scheme;
	public string path;
	public Dictionary<string, string> args;

	public UniWebViewMessage(string rawMessage)
	{
		this.rawMessage = rawMessage;
		args = new Dictionary<string, string>();
		string rest = rawMessage;
		int sep = rest.IndexOf("://", StringComparison.Ordinal);
		scheme = sep < 0 ? string.Empty : rest.Substring(0, sep);
		if (sep >= 0) rest = rest.Substring(sep + 3);
		int q = rest.IndexOf('?');
		path = Uri.UnescapeDataString(q < 0 ? rest : rest.Substring(0, q)).TrimEnd('/');
		if (q < 0) return;
		foreach (string pair in rest.Substring(q + 1).Split('&'))
		{
			if (pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
			args[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
	}
}

public struct UniWebViewEdgeInsets
{
	public int top, left, bottom, right;
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) { top = aTop; left = aLeft; bottom = aBottom; right = aRight; }
}

public static class UniWebViewHelper
{
	// Retina screens are iOS devices; this player runs as an Android device unless told otherwise.
	public static bool RunningOnRetinaIOS() { return Application.platform == RuntimePlatform.IPhonePlayer; }
}
