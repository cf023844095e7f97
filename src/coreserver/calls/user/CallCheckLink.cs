/*
 * Checks an account link through "User/CheckLink", sending an id under the current session. Unlike
 * most calls here, player has no injection attribute, so it stays null unless set by other code.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Exceptions;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.user
{
    public class CallCheckLink : CallBase
    {        
        public UserModel      player;
        public int            playerLevel;

        #region Injected Services
        
        [Zenject.Inject] private CoreServerSettings         serverSettings;
        #endregion

        public string id
        {
            set { AddParameter("id", value); }
        }       

        /// <summary>
        /// This method is virtual, so a subclass may change the command or parameters.
        /// </summary>
        [Zenject.Inject]
        public virtual void OnInject()
        {
            this.command = "User/CheckLink";
            this.AddParameter("session", serverSettings.session);            
        }

        //  Factory

        public class Factory : CallCreator<CallCheckLink> { }
    }
}
