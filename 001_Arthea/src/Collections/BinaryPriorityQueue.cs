using System.Collections.Generic;
using Arthea.Collections.Interfaces;

namespace Arthea.Collections
{
	/// <summary>
	/// A binary min-heap: Pop and Peek give the smallest item by its default comparer.
	/// </summary>
	public class BinaryPriorityQueue<T> : List<T>, IPriorityQueue<T>
	{
		private readonly IComparer<T> comparer = Comparer<T>.Default;

		/// <summary>
		/// Adds an item and returns the index it settles at.
		/// </summary>
		public int Push(T item)
		{
			Add(item);
			return SiftUp(Count - 1);
		}

		public T Pop()
		{
			T top = this[0];
			this[0] = this[Count - 1];
			RemoveAt(Count - 1);
			if (Count > 0)
				SiftDown(0);
			return top;
		}

		public T Peek()
		{
			return this[0];
		}

		/// <summary>
		/// Moves the item at i back into place after its order has changed.
		/// </summary>
		public void Update(int i)
		{
			SiftDown(SiftUp(i));
		}

		private int SiftUp(int i)
		{
			while (i > 0 && comparer.Compare(this[i], this[(i - 1) / 2]) < 0)
			{
				Swap(i, (i - 1) / 2);
				i = (i - 1) / 2;
			}
			return i;
		}

		private void SiftDown(int i)
		{
			while (true)
			{
				int least = i;
				foreach (int child in new[] { 2 * i + 1, 2 * i + 2 })
				{
					if (child < Count && comparer.Compare(this[child], this[least]) < 0)
						least = child;
				}
				if (least == i)
					return;
				Swap(i, least);
				i = least;
			}
		}

		private void Swap(int a, int b)
		{
			T t = this[a];
			this[a] = this[b];
			this[b] = t;
		}
	}
}
