using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// FIFO queue that, unlike Queue&lt;T&gt;, can remove an element from the middle.
    /// </summary>
    public class LinkedQueue<T>
    {
        private LinkedList<T> list = new LinkedList<T>();

        /// <summary>
        /// Stores the element into the queue
        /// </summary>
        /// <param name="t">T.</param>
        public void Enqueue(T t)
        {
            list.AddLast(t);
        }

        /// <summary>
        /// Removes the oldest element
        /// </summary>
        /// <returns>The dequeue.</returns>
        public T Dequeue()
        {
            // On an empty queue First is null, so this throws NullReferenceException, and so does
            // Peek. Check Count first.
            T temp = list.First.Value;
            list.RemoveFirst();
            return temp;
        }


        /// <summary>
        /// Gets the top element without removing it
        /// </summary>
        /// <returns>The peek.</returns>
        public T Peek()
        {
            return list.First.Value;
        }

        /// <summary>
        /// Removes only the first matching element, searching from the front.
        /// </summary>
        public bool Remove(T t)
        {
            return list.Remove(t);
        }

        public void Clear()
        {
            list.Clear();
        }

        public int Count { get { return list.Count; } }
    }
}
