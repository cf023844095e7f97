/*
 * Links or updates the user's social network account through "User/UpdateLink" under the current
 * session. Each setter adds one parameter: id, idUser, socialNetwork, realName, email, extra, or
 * the forceOverride flag. Nothing is kept on the object, so the values must be set before calling.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Exceptions;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.calls.user
{
    public class CallUpdateLink : CallBase
    {        
        #region Injected Services
        [Zenject.Inject(Id = "localplayer")] public UserModel       player;

        [Zenject.Inject]                     private CoreServerSettings serverSettings;
        #endregion

        public string id
        {
            set { AddParameter("id", value); }
        }

        public string idUser
        {
            set { AddParameter("idUser", value); }
        }

        public string socialNetwork
        {
            set { AddParameter("socialNetwork", value); }
        }

        public string realName
        {
            set { AddParameter("realName", value); }
        }

        public string email
        {
            set { AddParameter("email", value); }
        }

        public string extra
        {
            set { AddParameter("extra", value); }
        }

        public bool forceOverride
        {
            // The bool goes to AddParameter unconverted.
            set { AddParameter("forceOverride", value); }
        }

        /// <summary>
        /// This method is virtual, and it runs after serverSettings is injected, so the session is
        /// available.
        /// </summary>
        [Zenject.Inject]
        public virtual void OnInject()
        {
            this.command = "User/UpdateLink";
            this.AddParameter("session", serverSettings.session);
        }

        //  Factory

        public class Factory : CallCreator<CallUpdateLink> { }
    }
}
