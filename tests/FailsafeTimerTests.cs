/*
 * Each test gets a new FailsafeTimer, since xUnit builds a class instance per test. Its timeout
 * event is counted with Interlocked because it may be raised on another thread.
 */
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IXVEVO.UtilsLib.Tests
{
	public class FailsafeTimerTests
	{
		private readonly FailsafeTimer timer = new FailsafeTimer();
		private int timeouts;

		public FailsafeTimerTests()
		{
			timer.FailsafeTimeout += () => Interlocked.Increment(ref timeouts);
		}

		/// <summary>
		/// Polls every 50 ms, for up to 5 seconds, until a timeout arrives. It then waits 500 ms
		/// more, so a second, unwanted timeout would also be counted.
		/// </summary>
		private async Task WaitForTimeout()
		{
			for (int i = 0; i < 100 && timeouts == 0; i++)
			{
				await Task.Delay(50);
			}
			await Task.Delay(500);
		}

		[Fact]
		public async Task StartRaisesTimeoutOnce()
		{
			timer.Start(100);
			await WaitForTimeout();
			Assert.Equal(1, timeouts);
		}

		[Fact]
		public async Task SecondStartRearms()
		{
			timer.Start(100);
			timer.Start(300);
			await WaitForTimeout();
			Assert.Equal(1, timeouts);
		}

		[Fact]
		public async Task StopBeforeTimeout()
		{
			timer.Start(300);
			timer.Stop();
			await Task.Delay(800);
			Assert.Equal(0, timeouts);
		}
	}
}
