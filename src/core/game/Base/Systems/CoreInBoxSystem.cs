/*
 * Gives access to the local player's inbox data and sends refresh, delete and claim requests to
 * the server. The model property reads the inbox from the injected player model on every access
 * instead of caching it. Each request is built by the call factory and given its message id where
 * needed, and its generic completion callbacks are cast back to the specific call type before
 * reaching the caller's optional handlers. The helpers read the current model and return new
 * lists.
 */
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inbox;
using zaltanix.coreserver.models;
using Zaltanix.Core.Game.Base.Model.Inbox;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using zaltanix.corebase;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Systems
{
    public class CoreInBoxSystem : IInBoxSystem
    {
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        [Inject] private CallFactory _callFactory;

        public InBoxModel model
        {
            get
            {
                return _gameDynamicModel.GetInbox();
            }
        }

        public void Refresh(Action<CallInBoxRefresh> onOk, Action<CallInBoxRefresh> onFail)
        {
            // Null handlers are allowed, and in that case the result is simply dropped.
            _callFactory.Create<CallInBoxRefresh>().Call((CallBase call) =>
            {
                if (onOk != null)
                    onOk.Invoke((CallInBoxRefresh)call);
            }, (CallBase call) =>
            {
                if (onFail != null)
                    onFail.Invoke((CallInBoxRefresh)call);
            });
        }

        public void Delete(string messageId, Action<CallInBoxDelete> onOk, Action<CallInBoxDelete> onFail)
        {
            var call = _callFactory.Create<CallInBoxDelete>();
            call.MessageId = messageId;
            call.Call((CallBase call_) =>
            {
                if (onOk != null)
                    onOk.Invoke((CallInBoxDelete)call_);
            }, (CallBase call_) =>
            {
                if (onFail != null)
                    onFail.Invoke((CallInBoxDelete)call_);
            });
        }

        public void Claim(string messageId, Action<CallInBoxClaim> onOk, Action<CallInBoxClaim> onFail)
        {
            var call = _callFactory.Create<CallInBoxClaim>();
            call.MessageId = messageId;
            call.Call((CallBase call_) =>
            {
                if (onOk != null)
                    onOk.Invoke((CallInBoxClaim)call_);
            }, (CallBase call_) =>
            {
                if (onFail != null)
                    onFail.Invoke((CallInBoxClaim)call_);
            });
        }

        public void SubscribeToMessageCount(Action subscription)
        {
        }

        //Helpers

        public List<string> GetMessagesIds()
        {
            if (model == null || model.messages == null)
                return new List<string>();

            return new List<string>(model.messages.Keys);
        }

        public List<string> GetSortedMessagesIds()
        {
            if (model == null || model.messages == null)
                return new List<string>();

            List<string> keys = new List<string>((model.messages.Keys));
            // Sorts ascending by expiration, so the earliest-expiring message comes first;
            // List.Sort does not keep ties in any guaranteed order.
            keys.Sort((string _a, string _b) =>
            {
                int time1 = model.messages[_a].expiration;
                int time2 = model.messages[_b].expiration;

                return time1.CompareTo(time2);
            });
            return keys;
        }

        /// <summary>
        /// Returns the total number of messages.
        /// </summary>
        public int GetMessageCount()
        {
            if (model == null)
                return 0;
            // Returns the model's message_count field, not the number of entries in the messages
            // dictionary.
            return model.message_count;
        }

        public Message GetMessage(string messageId)
        {
            if (model == null || model.messages == null)
                return null;

            // A missing id logs an error and returns null, while a null model or dictionary
            // returns null without logging.
            if (model.messages.ContainsKey(messageId))
                return model.messages[messageId];
            Debug.LogError("#InBox# The InBoxModel does not contains a message with key: " + messageId);
            return null;
        }
    }
}
