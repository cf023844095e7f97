using System;
using System.Collections.Generic;

namespace Zaltanix.Kernel.Collections
{
	/// <summary>
	/// Binary heap: Peek and Dequeue give the element that comes first under the comparison (the smallest);
	/// equal elements come out in the order they went in.
	/// </summary>
	public class PriorityQueue<T>
	{
		private struct Entry
		{
			public T item;
			public long order;
		}

		private readonly Comparison<T> _comparison;
		private readonly List<Entry> _heap;
		private long _nextOrder;

		public PriorityQueue(Comparison<T> comparison, int capacity)
		{
			_comparison = comparison;
			_heap = new List<Entry>(capacity);
		}

		public int length
		{
			get { return _heap.Count; }
		}

		public void Enqueue(T item)
		{
			_heap.Add(new Entry { item = item, order = _nextOrder++ });
			int child = _heap.Count - 1;
			while (child > 0)
			{
				int parent = (child - 1) / 2;
				if (!Before(child, parent))
					break;
				Swap(child, parent);
				child = parent;
			}
		}

		/// <summary>
		/// Throws InvalidOperationException when the queue is empty.
		/// </summary>
		public T Peek()
		{
			if (_heap.Count == 0)
				throw new InvalidOperationException("PriorityQueue is empty");
			return _heap[0].item;
		}

		/// <summary>
		/// Throws InvalidOperationException when the queue is empty.
		/// </summary>
		public T Dequeue()
		{
			T first = Peek();
			int last = _heap.Count - 1;
			_heap[0] = _heap[last];
			_heap.RemoveAt(last);

			int parent = 0;
			while (true)
			{
				int left = parent * 2 + 1;
				if (left >= _heap.Count)
					break;
				int right = left + 1;
				int child = right < _heap.Count && Before(right, left) ? right : left;
				if (!Before(child, parent))
					break;
				Swap(child, parent);
				parent = child;
			}
			return first;
		}

		private bool Before(int a, int b)
		{
			int result = _comparison(_heap[a].item, _heap[b].item);
			return result < 0 || (result == 0 && _heap[a].order < _heap[b].order);
		}

		private void Swap(int a, int b)
		{
			Entry temp = _heap[a];
			_heap[a] = _heap[b];
			_heap[b] = temp;
		}
	}
}
