/*
 * Plain data carrier for one chat message, the concrete IChatMessage that ChatController
 * serializes to and from JSON; SetData fills every field in one call.
 */
using Zenject;

namespace zaltanix.core.game.chat
{
    public class ChatMessage : IChatMessage
    {
        public string SenderId { get; set; }
        
        public string MessageText { get; set; }
        
        public int Elo { get; set; }
        
        public int Level { get; set; }
        
        public int TimeStamp { get; set; }
        
        public string ClanId { get; set; }
        
        public void SetData(string senderId, string message, int elo, int level, string clanId, int time)
        {
            SenderId = senderId;
            MessageText = message;
            Elo = elo;
            Level = level;
            ClanId = clanId;
            TimeStamp = time;
        }
    }
    
    /// <summary>
    /// Zenject factory, which DIChatInstaller binds to create ChatMessage instances.
    /// </summary>
    public class ChatMessageFactory : Factory<IChatMessage>
    {
        
    }
}
