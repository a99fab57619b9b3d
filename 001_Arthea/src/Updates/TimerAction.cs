using System;

namespace Arthea.Updates {
	/// <summary>
	/// Work run by the TimerRegistry when its time (in milliseconds) comes; it runs again every
	/// interval when the interval is above zero. Actions are ordered by time, earliest first.
	/// </summary>
	public abstract class TimerAction : IComparable<TimerAction> {
		public double time;
		public double interval;

		public abstract void Execute();

		public int CompareTo(TimerAction other) {
			return time.CompareTo(other.time);
		}
	}
}
