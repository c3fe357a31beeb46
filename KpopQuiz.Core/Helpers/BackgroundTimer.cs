/*
 * Wraps a System.Threading.Timer whose callback raises Tick only while IsEnabled holds; Stop
 * clears that flag and parks the timer.
 */
using System;
using System.Threading;

namespace KpopQuiz.Core.Helpers
{
	/// Raises Tick every Interval on a background thread while enabled.
	public class BackgroundTimer : IDisposable
	{
		Timer timer;

		public TimeSpan Interval { get; set; }
		public bool IsEnabled { get; set; }
		public event EventHandler<object> Tick;

		public void Start ()
		{
			IsEnabled = true;
			// Interval is read only here, as both the first delay and the period, so a later
			// change takes effect only at the next Start.
			timer = new Timer (_ => { if (IsEnabled) Tick?.Invoke (this, null); }, null, Interval, Interval);
		}

		public void Stop ()
		{
			IsEnabled = false;
			timer?.Change (Timeout.Infinite, Timeout.Infinite);
		}

		public void Dispose ()
		{
			timer?.Dispose ();
			timer = null;
		}
	}
}
