using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.coreserver.models;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    /// <summary>
    /// The user's inbox: the messages by id and how many there are. A reply's messages are the whole
    /// inbox: those it leaves out are gone.
    /// </summary>
    public class InBoxModel
    {
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, Message> messages = new Dictionary<string, Message>();
        public int message_count;
    }
}
