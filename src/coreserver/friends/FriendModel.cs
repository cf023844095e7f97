namespace zaltanix.coreserver.friends
{
    /// <summary>
    /// A friend of the user.
    /// </summary>
    public class FriendModel
    {
        public string id_user;
        public string nick;
    }
}
