// Stand-in for the Loom threading plug-in (Frankfort.Threading): starts real threads, runs worker objects on a thread
// pool scheduler and hands calls back to the Unity main thread.
using System;
using System.Threading;
using UnityEngine;
using Frankfort.Threading;
using Frankfort.Threading.Platform;

namespace Frankfort.Threading
{
	public delegate void ThreadDispatchDelegate();
	public delegate void ThreadPoolSchedulerEvent(IThreadWorkerObject[] finishedObjects);

	public interface IThreadWorkerObject
	{
		void ExecuteThreadedWork();
		void AbortThreadedWork();
	}
}

// The plug-in's facade, in the global namespace as the plug-in has it.
public static class Loom
{
	public static Thread StartSingleThread(ThreadStart targetMethod, System.Threading.ThreadPriority priority = System.Threading.ThreadPriority.Normal, bool safeMode = true)
	{
		MainThreadDispatcher.Init();
		var thread = new Thread(() => Run(targetMethod, safeMode)) { IsBackground = true, Priority = priority };
		thread.Start();
		return thread;
	}

	internal static void Run(ThreadStart work, bool safeMode)
	{
		try { work(); }
		catch (ThreadInterruptedException) { }
		catch (Exception ex) { if (!safeMode) throw; Debug.LogException(ex); }
	}

	public static ThreadPoolScheduler CreateThreadPoolScheduler()
	{
		MainThreadDispatcher.Init();
		return new GameObject("ThreadPoolScheduler").AddComponent<ThreadPoolScheduler>();
	}

	public static void DispatchToMainThread(ThreadDispatchDelegate dispatchCall, bool waitForExecution = false, bool safeMode = true)
	{
		if (MainThreadDispatcher.IsMainThread) { dispatchCall(); return; }
		MainThreadDispatcher.Dispatch(dispatchCall, waitForExecution, safeMode);
	}

	// A worker gives way while the player is gone: once the application quits, the worker's thread ends here.
	public static void SleepOrAbortIfUnityInactive()
	{
		if (Application.quitRequested || !Application.isPlaying) throw new ThreadInterruptedException();
		Thread.Sleep(0);
	}

	public static void WaitForSeconds(float seconds) { Thread.Sleep((int)(seconds * 1000f)); }
}
