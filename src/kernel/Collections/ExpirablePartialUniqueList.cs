/*
 * Keeps an ordered list of distinct items, and beside each item a record of whether it is partial
 * and when it was last updated, using the injected time provider's clock. Add, Insert and indexer
 * replacement reject duplicates and create a fresh record that is partial and stamped with the
 * current time. Clear, Remove and RemoveAt drop records along with items, so the list and the
 * records hold the same items. Expiry is worked out on request from the last update time plus a
 * fixed duration, and nothing is removed automatically. Each per-item query throws when the item
 * is absent.
 */
using Zaltanix.Collections.Trees.BinaryTree;
using Zaltanix.Core.Game.Utils;
using System.Collections;
using System.Collections.Generic;

namespace Zaltanix.Kernel.Collections
{
	public class ExpirablePartialUniqueList<T> : IList<T>, IExpirableCollection<T>, IPartialDataCollection<T>
	{
        /// <summary>
        /// Each stored item has its own record, created when the item enters and discarded when it
        /// leaves.
        /// </summary>
        private class InfoNode
        {
            public bool isPartial;
            public int lastUpdateTime;
        }
        /// <summary>
        /// The list gives order and indexing, and the dictionary is keyed by the same items, so
        /// each mutating member updates both.
        /// </summary>
        private readonly List<T> _list = new List<T>();
        private readonly Dictionary<T, InfoNode> _info = new Dictionary<T, InfoNode>();
        private readonly ITimeProvider _timeProvider;
        /// <summary>
        /// Uses the same units as ITimeProvider.Time because it is added directly to a stored
        /// update time.
        /// </summary>
        private readonly int _expirationDuration;

        public ExpirablePartialUniqueList(ITimeProvider timeProvider, int expirationDuration)
        {
            _expirationDuration = expirationDuration;
            _timeProvider = timeProvider;
        }

        public IEnumerator<T> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool IsExpired(T element)
        {
            // Membership is checked by a linear search of the list, so each per-item query costs
            // O(n) before the dictionary lookup.
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            // Zero counts as expired: with an update at 100 and a duration of 30, the item is
            // expired from time 130 on.
            return CalculateTimeToExpire(element) <= 0;
        }

        public bool IsComplete(T element)
        {
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            return !_info[element].isPartial;
        }

        public bool IsPartial(T element) => !IsComplete(element);

        public void SetAsPartial(T element)
        {
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            _info[element].isPartial = true;
        }

        public void SetAsComplete(T element)
        { 
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            _info[element].isPartial = false;
        }

        public float LastUpdateTime(T element)
        { 
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            return _info[element].lastUpdateTime;
        }

        public void SetAsUpdated(T element)
        { 
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            // This is the only member that refreshes expiry, because changing the partial flag
            // leaves the time alone.
            _info[element].lastUpdateTime = _timeProvider.Time;
        }

        public int CalculateTimeToExpire(T element)
        { 
            if (!Contains(element))
                throw new ItemNotFoundException("Element " + element + " is not present in collection.");

            // Example: last update 100, duration 30 and now 120 give 10, while now 140 gives -10.
            int expirationTime = _info[element].lastUpdateTime + _expirationDuration;
            int currentTime = _timeProvider.Time;
            return expirationTime - currentTime;
        }


		public void Add(T item)
		{
			if (Contains(item))
				throw new DuplicateItemException("Element " + item + " is already present in list.");

            // New items start partial and fresh until SetAsComplete is called.
            InfoNode info = new InfoNode { isPartial = true, lastUpdateTime = _timeProvider.Time };
            _list.Add(item);
			_info.Add(item, info);
		}

		public void Clear()
		{
			_list.Clear();
			_info.Clear();
		}

		public bool Contains(T item) => _list.Contains(item);

		public void CopyTo(T[] array, int arrayIndex) => _list.CopyTo(array, arrayIndex);

		public bool Remove(T item)
		{
			if (!Contains(item))
				return false;
			
			_list.Remove(item);
            _info.Remove(item);
			return true;
		}

		public int Count => _list.Count;

		public bool IsReadOnly => false;

		public int IndexOf(T item) => _list.IndexOf(item);

		public void Insert(int index, T item)
		{
			if (Contains(item))
				throw new DuplicateItemException("Element " + item + " is already present in list.");

            _list.Insert(index, item);
            InfoNode info = new InfoNode { isPartial = true, lastUpdateTime = _timeProvider.Time };
            _info.Add(item, info);
        }

		public void RemoveAt(int index) 
		{
            // The item is read before removal so its record can be dropped, and a bad index throws
            // here before anything changes.
            T item = _list[index];
            _list.RemoveAt(index);
            _info.Remove(item);
        }

        public T this[int index]
        {
            get => _list[index];
            set
            {
                T old = _list[index];
                // Writing an equal value keeps the existing record, so the partial flag and update
                // time survive.
                if (EqualityComparer<T>.Default.Equals(old, value))
                {
                    _list[index] = value;
                    return;
                }
                // This check runs before any write, so a duplicate leaves the list and the records
                // unchanged.
                if (Contains(value))
                    throw new DuplicateItemException("Element " + value + " is already present in list.");

                _list[index] = value;
                _info.Remove(old);
                // A replaced slot starts over as partial with the current time.
                _info.Add(value, new InfoNode { isPartial = true, lastUpdateTime = _timeProvider.Time });
            }
        }
	}
}
