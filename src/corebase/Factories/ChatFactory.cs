/*
 * Zenject factory that returns a new, empty ChatMessage on every Create call.
 */
using zaltanix.core.game.chat;


using Zenject;

namespace zaltanix.corebase.Factories
{
    public class ChatFactory : IFactory<ChatMessage>
    {
        public ChatMessage Create()
        {
            return new ChatMessage();
        }
    }
}
