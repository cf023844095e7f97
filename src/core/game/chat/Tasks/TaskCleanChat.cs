/*
 * A task that, when started, disposes the chat controller, unsubscribing it from login events and
 * clearing every stored channel history.
 */
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.coreserver.calls.inventories;
using zaltanix.coreserver.inventory;
using zaltanix.core.game.chat;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.core.game.chat.Tasks
{
    public class TaskCleanChat : Task
    {
        [Inject] 
        private ChatController _chatController;

        protected override void DoStart()
        {
            _chatController.Dispose();
        }
    }
}
