/*
 * Keeps pending calls in one first-in first-out queue per priority and hands them out strictly by
 * priority: every queued urgent call comes before any normal one.
 */
using System.Collections.Generic;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
	public class WebCallDefaultScheduler : IWebCallScheduler
	{
		protected Dictionary<CallBase.ePriority, Queue<CallBase>> queue = new Dictionary<CallBase.ePriority, Queue<CallBase>>();

		protected CallBase.ePriority[] priorityOrder = new CallBase.ePriority[2]
		{
			CallBase.ePriority.PRIORITY_URGENT,
			CallBase.ePriority.PRIORITY_NORMAL
		};

		public void AddRequest(CallBase callToEnqueue)
		{
			// A priority's queue is created on the first call with that priority.
			if (!queue.ContainsKey(callToEnqueue.priority))
			{
				queue.Add(callToEnqueue.priority, new Queue<CallBase>());
			}
			queue[callToEnqueue.priority].Enqueue(callToEnqueue);
		}

		public CallBase GetNextCallToProcess()
		{
			// Scanning follows priorityOrder, so a priority missing from that array would be
			// stored but never returned.
			for (int i = 0; i < priorityOrder.Length; i++)
			{
				CallBase.ePriority key = priorityOrder[i];
				if (queue.ContainsKey(key) && queue[key].Count > 0)
				{
					return queue[key].Dequeue();
				}
			}
			// Null means no call is waiting.
			return null;
		}

		public void Clear()
		{
			// The queues are emptied but their dictionary entries stay.
			foreach (KeyValuePair<CallBase.ePriority, Queue<CallBase>> item in queue)
			{
				item.Value.Clear();
			}
		}
	}
}
