/*
 * Binds the chat services into Zenject. The settings asset and the scene's ChatController come
 * from inspector fields as single instances, and chat messages are created through
 * ChatMessageFactory.
 */
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.json;
using zaltanix.core.game.chat;
using zaltanix.core.model.character;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using Zenject;

namespace zaltanix.core.game.chat
{
    public class DIChatInstaller : MonoInstaller
    {
        public ChatSettings chatSettings;

        public ChatController chatController;

        public override void InstallBindings()
        {
            Container
                .Bind<ChatSettings>()
                .FromInstance(chatSettings)
                .AsSingle();

            // Binding all interfaces makes Zenject call Initialize and Dispose on the controller,
            // which subscribes it to the login event.
            Container
                .BindAllInterfacesAndSelf<ChatController>()
                .To<ChatController>()
                .FromInstance(chatController)
                .AsSingle();
            
            Container
                .BindFactory<IChatMessage, ChatMessageFactory>()
                .To<ChatMessage>();

            Container.Bind<ClanSystem>().AsSingle();
        }
    }
}
