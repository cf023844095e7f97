/*
 * Routes events to subscribers keyed by a type argument rather than by the runtime type of the
 * event, keeping the handlers for each key combined into one multicast delegate in a dictionary.
 * Subscribe and UnSubscribe grow and shrink that delegate and drop the key once it is empty, so
 * Contains and Count reflect only keys with at least one handler. Notify calls each handler
 * separately and unsubscribes any handler that throws, so later handlers still run.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core;

namespace Zaltanix.Messaging
{
    public class MessageBus : IMessageBus
    {
        public MessageBus()
        {
            handlers = new Dictionary<Type, Action<IMessageBusEvent>>();
        }

        public void ClearAll()
        {
            this.handlers.Clear ();
        }

        public void Subscribe<T>(System.Action<IMessageBusEvent> handlerToAdd)
        {
            Type eventType = typeof(T);

            Action<IMessageBusEvent> handler;
            // A second subscription under the same key is combined into the existing delegate; the
            // same handler added twice is called twice per Notify.
            if (this.handlers.TryGetValue (eventType, out handler))
            {
                this.handlers [eventType] = (Action<IMessageBusEvent>)Delegate.Combine (this.handlers [eventType], handlerToAdd);
            } 
            else 
            {
                this.handlers.Add (eventType, handlerToAdd);
            }
        }

        public void UnSubscribe<T>(System.Action<IMessageBusEvent> handlerToRemove)
        {
            Type eventType = typeof(T);
            Action<IMessageBusEvent> handler;

            if (this.handlers.TryGetValue (eventType, out handler)) 
            {
                this.handlers [eventType] = (Action<IMessageBusEvent>)Delegate.Remove (this.handlers[eventType], handlerToRemove) ;

                // Delegate.Remove returns null once the last handler is gone, and removing the key
                // then keeps Count and Contains accurate.
                if (this.handlers [eventType] == null) 
                {
                    this.handlers.Remove (eventType);
                }
            }
        }

        public bool Contains<T>()
        {
            return this.handlers.ContainsKey (typeof(T));
        }

        public void Notify<T>(IMessageBusEvent data)
        {
            Type eventType = typeof(T);
            Action<IMessageBusEvent> handler;

            if (handlers.TryGetValue(eventType, out handler)) 
            {
                // GetInvocationList returns a separate array, so unsubscribing inside this loop
                // does not disturb the iteration.
                foreach (Delegate malformedcall in handler.GetInvocationList ()) 
                {
                    try 
                    {
                        malformedcall.DynamicInvoke (data);
                    } 
                    catch (Exception) 
                    {
						// DynamicInvoke wraps any handler exception, and the failing handler is
						// removed from this key so it is not called on later notifications.
						this.UnSubscribe<T>((Action<IMessageBusEvent>)malformedcall);
                    }
                }
            }
        }

        public int Count()
        {
            return this.handlers.Count;
        }

        private Dictionary<Type, Action<IMessageBusEvent>> handlers;

        public void Clear()
        {
            this.handlers.Clear();
        }

        public void Dispose()
        {
            this.handlers.Clear();
            this.handlers = null;
        }
    }
}
