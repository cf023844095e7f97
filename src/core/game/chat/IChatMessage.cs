namespace zaltanix.core.game.chat
{
    /// <summary>
    /// A chat message: who sent it, its text, the sender's elo, level and clan, and when it was sent
    /// (server unix seconds). It travels through the chat as JSON.
    /// </summary>
    public interface IChatMessage
    {
        string SenderId { get; set; }
        string MessageText { get; set; }
        int Elo { get; set; }
        int Level { get; set; }
        int TimeStamp { get; set; }
        string ClanId { get; set; }
    }
}
