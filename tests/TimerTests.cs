/*
 * Steps the engine in 0.02 s frames and counts the messages an ORTimer sends to a listener on the
 * same object.
 */
using UnityEngine;
using Xunit;

public class TimerTests {
	private class Listener : MonoBehaviour {
		public int ticks, completions, ticksAtCompletion;

		void OnTimerTick() { ticks++; }

		void OnDone() {
			completions++;
			ticksAtCompletion = ticks;
		}
	}

	[Fact]
	public void ATimerTicksEachSecondAndCompletesOnceAtItsCount() {
		GameObject go = new GameObject("Timer");
		Listener listener = go.AddComponent<Listener>();
		ORTimer timer = ORTimer.Execute(go);
		timer.count = 3;
		timer.onTimerCompleteMessage = "OnDone";
		timer.StartTimer();

		// 110 steps make 2.2 s, which gives two ticks and no completion. 100 more make 4.2 s.
		for (int i = 0; i < 110; i++) {
			Engine.Step(0.02f);
		}
		Assert.Equal(2, listener.ticks);
		Assert.Equal(0, listener.completions);

		for (int i = 0; i < 100; i++) {
			Engine.Step(0.02f);
		}
		Assert.Equal(3, listener.ticks);
		Assert.Equal(1, listener.completions);
		// A count of 3 at completion shows the third tick arrives before the completion message.
		Assert.Equal(3, listener.ticksAtCompletion);
		Assert.False(timer.isRunning);
		Object.Destroy(go);
	}

	[Fact]
	public void ATimerStandsStillWhileTimeIsFrozen() {
		GameObject go = new GameObject("Timer");
		Listener listener = go.AddComponent<Listener>();
		ORTimer timer = ORTimer.Execute(go);
		timer.count = 1;
		timer.StartTimer();
		// With time frozen, 2 s of steps produce no tick.
		Time.timeScale = 0;

		for (int i = 0; i < 100; i++) {
			Engine.Step(0.02f);
		}
		// The time scale is restored because the engine's world is static and is shared by the
		// tests that follow.
		Time.timeScale = 1;

		Assert.Equal(0, listener.ticks);
		Assert.True(timer.isRunning);
		Object.Destroy(go);
	}
}
