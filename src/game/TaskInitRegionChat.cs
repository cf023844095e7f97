/*
 * Sets the chat region to the name of the device language's enum value, so that
 * SystemLanguage.Spanish becomes "Spanish", then completes.
 */
using zaltanix.core.game.chat;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Utils;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class TaskInitRegionChat : Task
    {
        [Inject] ChatController _chatController;
        
        protected override void DoStart()
        {
            SystemLanguage language = LanguageUtil.GetDeviceLanguage();
            string stringFormat = language.ToString();
            _chatController.chatRegion = stringFormat;
            
            Complete();
        }
    }
}
