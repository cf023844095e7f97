/*
 * The constructor runs the message bus's generic Subscribe, Notify and UnSubscribe with
 * SyncErrorEvent, a default event and a handler that only logs. Each of those generic
 * instantiations for that event type is therefore referenced in code for ahead-of-time
 * compilation.
 */
using Zaltanix.coreserver;
using Zaltanix.Messaging;
using zaltanix.rest;
using zaltanix.rest.reply;
using zaltanix.utils;
using System;
using UnityEngine;

namespace Zaltanix.Zombies.Utils
{
    public class AOTHelper
    {
        private IMessageBus _messageBus;
        private zaltanix.corebase.SyncErrorEvent _erroEvent;

        public AOTHelper()
        {
            _erroEvent = default(zaltanix.corebase.SyncErrorEvent);

            Action<IMessageBusEvent> asyncAction = (evt) => 
            {
                Debug.Log("Doing shit so AOT compiles this motherfucking class");
                return;
            };

            _messageBus.Subscribe<zaltanix.corebase.SyncErrorEvent>(asyncAction);
            _messageBus.Notify<zaltanix.corebase.SyncErrorEvent>(_erroEvent);
            _messageBus.UnSubscribe<zaltanix.corebase.SyncErrorEvent>(asyncAction);
        }
    }
}
