// Stand-in for Android's main Looper: one UI thread running posted and delayed work in order;
// await continuations come back to it through the SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
	public sealed class Looper : SynchronizationContext
	{
		readonly List<(long due, long seq, Action work)> queue = new List<(long, long, Action)> ();
		readonly Stopwatch clock = Stopwatch.StartNew ();
		long seq;
		Thread thread;

		public bool IsCurrentThread => Thread.CurrentThread == thread;

		/// Makes the calling thread the UI thread and drops any queued work.
		public void Prepare ()
		{
			thread = Thread.CurrentThread;
			SetSynchronizationContext (this);
			lock (queue)
				queue.Clear ();
		}

		public override void Post (SendOrPostCallback d, object state) => PostDelayed (() => d (state), 0);

		public override void Send (SendOrPostCallback d, object state)
		{
			if (IsCurrentThread)
				d (state);
			else
				Post (d, state);
		}

		public void PostDelayed (Action work, long delayMillis)
		{
			lock (queue) {
				queue.Add ((clock.ElapsedMilliseconds + delayMillis, seq++, work));
				Monitor.PulseAll (queue);
			}
		}

		bool RunNext ()
		{
			(long due, long seq, Action work) next = default;
			lock (queue) {
				int at = -1;
				for (int i = 0; i < queue.Count; i++)
					if (queue [i].due <= clock.ElapsedMilliseconds && (at < 0 || queue [i].due < queue [at].due || queue [i].due == queue [at].due && queue [i].seq < queue [at].seq))
						at = i;
				if (at < 0)
					return false;
				next = queue [at];
				queue.RemoveAt (at);
			}
			next.work ();
			return true;
		}

		/// Runs the UI thread's work for the given time.
		public void Pump (int millis)
		{
			long end = clock.ElapsedMilliseconds + millis;
			while (clock.ElapsedMilliseconds < end)
				if (!RunNext ())
					lock (queue)
						Monitor.Wait (queue, 10);
		}

		/// Runs work until nothing is queued and nothing new has come for a moment
		/// and no background task waits for a thread (animations, dialogs and awaited tasks have finished),
		/// for at most ten seconds.
		public void Settle ()
		{
			long end = clock.ElapsedMilliseconds + 10000, quietSince = clock.ElapsedMilliseconds;
			while (clock.ElapsedMilliseconds < end) {
				if (RunNext ()) {
					quietSince = clock.ElapsedMilliseconds;
					continue;
				}
				lock (queue) {
					if (queue.Count == 0 && ThreadPool.PendingWorkItemCount == 0 && clock.ElapsedMilliseconds - quietSince > 150)
						return;
					Monitor.Wait (queue, 10);
				}
			}
		}
	}
}
