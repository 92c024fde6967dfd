/*
 * Caches one UIWindow per window type and loads data tables on a background thread. Each
 * constructor call replaces the static Instance. GetUI either calls a public OnActive method by
 * reflection on a cached window or builds a new one with an increasing id starting at 71501.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

public class UIManagers
{
	private static int level;

	public bool ResInit;

	private int windowID = 71500;

	private Dictionary<Type, UIWindow> _dicUI = new Dictionary<Type, UIWindow>();

	private static UIManagers _uiManagers = null;

	public static UIManagers Instance
	{
		get
		{
			return UIManagers._uiManagers;
		}
	}

	public UIManagers()
	{
		UIManagers._uiManagers = this;
	}

	~UIManagers()
	{
	}

	public void Clear()
	{
		this._dicUI.Clear();
	}

	public T GetUI<T>() where T : UIWindow, new()
	{
		UIWindow window;
		Type type = typeof(T);
		if (this._dicUI.TryGetValue(type, out window))
		{
			MethodInfo method = type.GetMethod("OnActive");
			if (method != null)
			{
				method.Invoke(window, null);
			}
		}
		else
		{
			// The new window is built through a public constructor that takes an int, not through
			// the new() constraint. A type without such a constructor makes GetConstructor return
			// null and this line throw.
			window = (UIWindow)type.GetConstructor(new Type[]{typeof(int)}).Invoke(new object[]{this.GetNextWindowID()});
			this._dicUI[type] = window;
		}
		return window as T;
	}

	private int GetNextWindowID()
	{
		return ++this.windowID;
	}

	public void PreLoadUI()
	{
	}

	private void LoadTable()
	{
		int num = 1;
		// Tables 1 to MaxLevelCount - 1 load in order, and ResInit becomes true only after
		// DialogDefine.SetData.
		while (num < Managers.table.MaxLevelCount)
		{
			Managers.table.TBL_LOAD(num);
			num++;
		}
		DialogDefine.SetData();
		this.ResInit = true;
	}

	public void ResourceLoad()
	{
		// ResInit is set only when LoadTable ends, so calling this again while the thread is still
		// running starts a second load.
		if (!this.ResInit)
		{
			Thread thread = Loom.StartSingleThread(new ThreadStart(this.LoadTable), ThreadPriority.Normal, true);
		}
	}
}
