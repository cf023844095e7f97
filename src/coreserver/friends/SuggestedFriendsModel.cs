namespace zaltanix.coreserver.friends
{
    /// <summary>
    /// A user suggested as a friend.
    /// </summary>
    public class SuggestedFriendsModel
    {
        public string id_user;
    }
}
