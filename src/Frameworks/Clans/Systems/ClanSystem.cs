using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Systems
{
    /// <summary>
    /// The user's clan: the user is a member while the server names a clan for them.
    /// </summary>
    public class ClanSystem
    {
        [Inject(Id = "localplayer")] private UserModel _player;

        public bool IsMember()
        {
            return !string.IsNullOrEmpty(_player.clanName);
        }
    }
}
