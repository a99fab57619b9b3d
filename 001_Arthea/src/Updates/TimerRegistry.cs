/*
 * Keeps timed actions in a priority queue. Run executes each action that is due and reschedules
 * the ones with a positive interval.
 */
using System;
using Arthea.Collections;

namespace Arthea.Updates {
	public class TimerRegistry {
		private readonly BinaryPriorityQueue<TimerAction> queue = new BinaryPriorityQueue<TimerAction>();

		public int Count { get { return queue.Count; } }

		public void AddTimerAction(TimerAction action) {
			queue.Push(action);
		}

		/// <summary>
		/// The time is read once, so a rescheduled action is set for now plus its interval and
		/// cannot run twice in one call. The loop relies on Peek returning the earliest action.
		/// </summary>
		public void Run() {
			// Milliseconds since year 1, so the time does not wrap at midnight.
			double time = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			while (queue.Count > 0 && queue.Peek().time <= time) {
				TimerAction action = queue.Pop();
				action.Execute();
				if (action.interval > 0) {
					action.time = time + action.interval;
					queue.Push(action);
				}
			}
		}
	}
}
