/*
 * Registers a user through "User/Register". The device name is filled in at injection, and the
 * other registration details come from the setters. Once the base has stored the session and
 * prepared the game data, FinishedOk records the local user id, marks the first session of the
 * day, shows the player and feeds chat_history to the chat controller.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.game.chat;
using zaltanix.coreserver;
using zaltanix.json;
using Zenject;
using System.Diagnostics;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserRegister : CallUserRegisterLoginBase
    {
        public Dictionary<string, string[]> chat_history; 

        public string device
        {
            set { AddParameter("device", value); }
        }

        public string lang 
        {
            set { AddParameter("lang",value); }
        }

        public string country
        {
            set { AddParameter("country",value); }
        }

        public string[] chats
        {
            set 
            {
                // The channels go as one JSON string, which needs jsonSystem to have been injected
                // before this setter is used.
                AddParameter("chats", jsonSystem.SerializeObject(value));
            }
        }

        public string IDFA
        {
            set { AddParameter("IDFA", value); }
        }

        public string SocialNetworkId
        {
            set { AddParameter("socialNetworkId", value); }
        }

        public string SocialNetwork
        {
            set { AddParameter("socialNetwork", value); }
        }

		/// <summary>
		/// With Conditional, calls to this method are removed from builds that do not define
		/// UNITY_EDITOR. When kept, true sends "1" and false sends "0".
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public void IsACallDebug(bool value)
        {
            string toAdd = value ? "1" : "0";

            AddParameter("debug", toAdd.ToString());
        }

        [Inject]
        public void OnInject()
        {
            this.command = "User/Register";
            // The device name and model are joined with a space, so "MyPhone" and "ModelX" give
            // "MyPhone ModelX".
            this.device = UnityEngine.SystemInfo.deviceName + " " + UnityEngine.SystemInfo.deviceModel;
        }

        /// <summary>
        /// The base calls this only once the game data is ready, whether from the cache, a download
        /// or the refresh call.
        /// </summary>
        protected override void FinishedOk()
        {
            this.gameData.LocalUserId      = this.player.id_user;
            this.player.isfirstSessionOfDay = true;
            this.userController.Show(this.player);
            this.chatController.ProcessMessageHistory(chat_history);
        }

        //  Factory

        public class Factory : CallCreator<CallUserRegister> { }
    }
}
