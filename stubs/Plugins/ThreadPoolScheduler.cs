// Stand-in for the Loom threading plug-in (Frankfort.Threading): the thread pool scheduler, a MonoBehaviour that runs
// worker objects on threads (or on the main thread when forced to) and reports them all done on the main thread.
using System;
using System.Threading;
using UnityEngine;

namespace Frankfort.Threading
{
	public class ThreadPoolScheduler : MonoBehaviour
	{
		public bool ForceToMainThread;

		IThreadWorkerObject[] workers;
		ThreadPoolSchedulerEvent onComplete;
		int next, finished;

		public void StartASyncThreads(IThreadWorkerObject[] workerObjects, ThreadPoolSchedulerEvent onCompleteCallBack)
		{
			workers = workerObjects;
			onComplete = onCompleteCallBack;
			next = finished = 0;
			if (ForceToMainThread) return;
			for (int i = Math.Min(workers.Length, Environment.ProcessorCount); i > 0; i--)
				new Thread(RunWorkers) { IsBackground = true }.Start();
		}

		void RunWorkers()
		{
			int i;
			while ((i = Interlocked.Increment(ref next) - 1) < workers.Length)
			{
				Loom.Run(workers[i].ExecuteThreadedWork, true);
				Interlocked.Increment(ref finished);
			}
		}

		void Update()
		{
			if (workers == null) return;
			if (ForceToMainThread && next < workers.Length) { Loom.Run(workers[next++].ExecuteThreadedWork, true); finished++; }
			if (Volatile.Read(ref finished) < workers.Length) return;
			IThreadWorkerObject[] done = workers;
			workers = null;
			onComplete?.Invoke(done);
		}

		void OnDestroy()
		{
			if (workers != null) foreach (IThreadWorkerObject w in workers) w.AbortThreadedWork();
		}
	}
}
