// Stand-in for the Loom threading plug-in (Frankfort.Threading): its main-thread dispatcher, a hidden MonoBehaviour
// whose Update runs what other threads (and the plug-in stand-ins' Java side) queue for the main thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading.Platform
{
	public class MainThreadDispatcher : MonoBehaviour
	{
		class Job { public ThreadDispatchDelegate call; public bool safeMode; public ManualResetEventSlim done; }

		static readonly Queue<Job> s_queue = new Queue<Job>();
		static MainThreadDispatcher s_instance;
		static Thread s_mainThread;

		public static bool IsMainThread { get { return s_mainThread == null || Thread.CurrentThread == s_mainThread; } }

		// Called on the main thread: makes sure a dispatcher lives (a reset player destroys every object).
		public static void Init()
		{
			s_mainThread = Thread.CurrentThread;
			if (s_instance != null) return;
			var go = new GameObject("[Loom] MainThreadDispatcher");
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<MainThreadDispatcher>();
		}

		// Queues a call for the next Update of the main thread; waitForExecution blocks the calling worker until it ran.
		public static void Dispatch(ThreadDispatchDelegate call, bool waitForExecution, bool safeMode)
		{
			if (IsMainThread) Init();
			var job = new Job { call = call, safeMode = safeMode, done = waitForExecution && !IsMainThread ? new ManualResetEventSlim() : null };
			lock (s_queue) s_queue.Enqueue(job);
			if (job.done != null) job.done.Wait();
		}

		// For the plug-in stand-ins' Java side, called on the main thread: the call runs at the dispatcher's next Update.
		public static void Post(ThreadDispatchDelegate call)
		{
			Init();
			lock (s_queue) s_queue.Enqueue(new Job { call = call, safeMode = true });
		}

		void Update()
		{
			s_mainThread = Thread.CurrentThread;
			while (true)
			{
				Job job;
				lock (s_queue) { if (s_queue.Count == 0) break; job = s_queue.Dequeue(); }
				try { job.call(); }
				catch (Exception ex) { if (!job.safeMode) throw; Debug.LogException(ex); }
				finally { job.done?.Set(); }
			}
		}

		// The player is reset or quits: what is still queued is dropped, and waiting workers are let go.
		void OnDestroy()
		{
			if (s_instance != this) return;
			s_instance = null;
			lock (s_queue) { foreach (Job job in s_queue) job.done?.Set(); s_queue.Clear(); }
		}
	}
}
