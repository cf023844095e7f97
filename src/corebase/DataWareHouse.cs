/*
 * Stores models by string id and tracks which of them still have unresolved references. Every
 * newly registered model enters the FailedElements queue and leaves it only once ResolveReferences
 * reports success. Subclasses supply that check by overriding the protected ResolveReferences,
 * which always succeeds here. The resolve methods run over the queue again, so a model that failed
 * earlier is retried after others have been registered or resolved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.corebase
{
	public class DataWarehouse<T> : IWarehouse<T>
	{
		#region Private fields

		private readonly Dictionary<string, T> dictionary;
		public readonly LinkedQueue<T> FailedElements;

		#endregion

		#region Constructor

		protected DataWarehouse()
		{
			this.dictionary = new Dictionary<string, T>();
			this.FailedElements = new LinkedQueue<T>();
		}
		
		#endregion

		#region Public methods
		
		public virtual void Register(string id, T model)
		{
			if (this.dictionary.ContainsKey(id))
			{
				// A duplicate id is logged and ignored, so the first model stays.
				Debug.LogWarning(string.Format("#Warehouse# Model element with id {0} is already in warehouse {1}", id, this));
				return;
			}

			this.dictionary.Add(id, model);
			this.FailedElements.Enqueue(model);
		}

		public void Unregister(string id)
		{
			if (!this.dictionary.ContainsKey(id))
			{
				Debug.LogWarning(string.Format("#Warehouse# Model elemen with id {0} is not registered in the warehouse {1}", id, this));
				return;
			}

			T model = this.dictionary[id];
			this.dictionary.Remove(id);
			this.FailedElements.Remove(model);
		}

		public void RegisterAndResolve(string id, T model)
		{
			this.Register(id, model);
			this.ResolveReferences(id);
		}
		
		public T Find(string id)
		{
			// A null id returns default before it reaches the dictionary, which throws on null
			// keys; an unknown id also gives default through TryGetValue.
			if (id == null)
			{
				return default(T);
			}

			T model;
			this.dictionary.TryGetValue(id, out model);

			return model;
		}
		
		/// <summary>
		/// Lazy, so the filter runs while the caller enumerates; registering or unregistering
		/// during that enumeration makes the dictionary enumerator throw.
		/// </summary>
		public IEnumerable<T> Find(Func<T, bool> filter)
		{
			foreach (var pair in this.dictionary)
			{
				var element = pair.Value;
				if (!filter(element))
					continue;

				yield return element;
			}
		}
		
		public void Clear()
		{
			this.dictionary.Clear();
			this.FailedElements.Clear();
		}
		
		public IEnumerator<T> GetEnumerator()
		{
			return this.dictionary.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.dictionary.Values.GetEnumerator();
		}
		
		#endregion
		
		#region IDynamicDataWarehouse
		
		public bool ResolveReferences(string id)
		{
			bool wasCleanResolve = true;
			T refElement = this.Find(id);
            if (!this.ResolveReferences(refElement))
            {
                wasCleanResolve = false;
            }
            else
            {
                this.FailedElements.Remove(refElement);
            }

			// After the single element, the whole failed queue gets one pass. If that pass
			// resolves everything, the result is true even when this element failed its first
			// attempt.
			if (this.ResolveFailed())
			{
				wasCleanResolve = true;
			}

			return wasCleanResolve;
		}

		public bool ResolveAllReferences()
		{
			bool wasCleanResolve = true;
			this.FailedElements.Clear();

			foreach (var pair in dictionary)
			{
				if (!this.ResolveReferences(pair.Value))
				{
					wasCleanResolve = false;
					this.FailedElements.Enqueue(pair.Value);
				}
			}

			if (!wasCleanResolve && this.ResolveFailed())
			{
				wasCleanResolve = true;
			}

			return wasCleanResolve;
		}

		public bool ResolvePending()
		{
			bool wasCleanResolve = ResolveFailed();
			// A second pass runs only when the first one left failures, and it gives models that
			// failed before others resolved another try.
			if (!wasCleanResolve && ResolveFailed())
			{
				wasCleanResolve = true;
			}

			return wasCleanResolve;
		}

		protected virtual bool ResolveReferences(T model)
		{
			return true;
		}
		
		public bool ResolveFailed()
		{
			bool wasCleanResolve = true;

			// Count is fixed before the loop, so models put back on failure are not retried in the
			// same pass. With three queued and one failing, three dequeues run, the failed model
			// goes back to the tail, and false is returned.
			int count = this.FailedElements.Count;
			for (int i = 0; i < count; i++)
			{
				var model = this.FailedElements.Dequeue();
				if (this.ResolveReferences(model))
				{
					continue;
				}

				this.FailedElements.Enqueue(model);
				wasCleanResolve = false;
			}

			return wasCleanResolve;
		}

		bool IWarehouse<T>.ResolveReferences(T model)
		{
			return this.ResolveReferences(model);
		}

		#endregion
	}
}
