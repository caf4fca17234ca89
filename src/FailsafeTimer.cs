/*
 * Raises FailsafeTimeout once after a delay given in milliseconds unless Stop runs first. Start
 * re-arms a pending countdown, and Stop cancels and releases it, both under a lock on the
 * instance.
 */
using System.Threading;

using IXVEVO.UtilsLib.Diagnostics;

namespace IXVEVO.UtilsLib
{
	public class FailsafeTimer
	{
		public delegate void TimeoutEventHander();
		public event TimeoutEventHander FailsafeTimeout;

		private Timer failsafeTimer;

		public void Start(int mseconds)
		{
			Debug.WriteLine("lock wait:Start");
			lock (this)
			{
				Debug.WriteLine("lock enter:Start");
				if (failsafeTimer == null)
				{
					// A period of Timeout.Infinite makes the callback fire once, on a thread-pool
					// thread outside this lock.
					failsafeTimer = new Timer(_ =>
					{
						Debug.WriteLine("FailsafeTimer, FailsafeTimeout");
						FailsafeTimeout?.Invoke();
						Debug.WriteLine("FailsafeTimer, FailsafeTimeout end");
					},
					null,
					mseconds,
					Timeout.Infinite);
				}
				else
				{
					failsafeTimer.Change(mseconds, Timeout.Infinite);
				}
			}
		}

		public void Stop()
		{
			Debug.WriteLine("FailsafeTimer lock wait:Stop");
			lock (this)
			{
				Debug.WriteLine("FailsafeTimer lock enter:Stop");
				if (failsafeTimer != null)
				{
					failsafeTimer.Change(Timeout.Infinite, Timeout.Infinite);
					failsafeTimer.Dispose();
					failsafeTimer = null;
				}
			}
		}
	}
}
