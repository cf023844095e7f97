using System;
using System.Collections.Generic;
using zaltanix.coreserver.calls.inbox;
using zaltanix.coreserver.models;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    /// <summary>
    /// The user's inbox: its messages, and the calls that refresh, delete and claim them.
    /// </summary>
    public interface IInBoxSystem
    {
        InBoxModel model { get; }
        void Refresh(Action<CallInBoxRefresh> onOk, Action<CallInBoxRefresh> onFail);
        void Delete(string messageId, Action<CallInBoxDelete> onOk, Action<CallInBoxDelete> onFail);
        void Claim(string messageId, Action<CallInBoxClaim> onOk, Action<CallInBoxClaim> onFail);
        void SubscribeToMessageCount(Action subscription);
        List<string> GetMessagesIds();
        List<string> GetSortedMessagesIds();
        int GetMessageCount();
        Message GetMessage(string messageId);
    }
}
