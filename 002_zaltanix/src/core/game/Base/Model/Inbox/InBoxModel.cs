using System.Collections.Generic;
using zaltanix.coreserver.models;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    /// <summary>
    /// The user's inbox: the messages by id and how many there are.
    /// </summary>
    public class InBoxModel
    {
        public Dictionary<string, Message> messages = new Dictionary<string, Message>();
        public int message_count;
    }
}
