/*
 * Builds a server call that asks for a refresh of the local player's combat log data. Zenject
 * invokes Initialize after injection, and it sets the command and adds the user id and the current
 * server timestamp as request parameters.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using Zaltanix.Frameworks.CombatLog.Installers;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Calls
{
    public class CallRefreshCombatLog : CallBase, IInitializable
    {
        public class Factory : Factory<CallRefreshCombatLog> { }

        [Inject(Id = "localplayer")] protected UserModel player;
        [Inject(Id = "localplayer")] protected IGameDynamicModel gameData;

        [Inject] ServerTimeController _timeController;

        /// <summary>
        /// These properties are write-only, and each assignment adds a request parameter through
        /// AddParameter.
        /// </summary>
        public string UserId { set { AddParameter("id_user", value); } }
        public int Time { set { AddParameter("time", value); } }

        [Inject]
        public void Initialize()
        {
            command = "CombatLog/RefreshData";
            UserId = player.id_user;
            Time = _timeController.GetServerTimestamp();
        }
    }
}
