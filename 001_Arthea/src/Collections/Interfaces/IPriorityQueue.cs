/*
 * Contract for a list-backed priority queue with push, pop, peek and update.
 */
using System.Collections.Generic;

namespace Arthea.Collections.Interfaces
{
	public interface IPriorityQueue<T> : System.Collections.Generic.IList<T>
	{
		int Push(T item);
		T Pop();
		T Peek();
		void Update(int i);
	}
}
