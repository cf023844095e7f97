// Game server stand-in: the users by id and by session, in memory and in a JSON file, so a later start finds them again.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GameServer
{
    public class UserStore
    {
        private readonly string _path;
        private readonly Dictionary<string, UserRecord> _users;

        public UserStore(string path)
        {
            _path = path;
            _users = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, UserRecord>>(File.ReadAllText(path))
                : new Dictionary<string, UserRecord>();
        }

        public IEnumerable<UserRecord> All
        {
            get { return _users.Values; }
        }

        public UserRecord Find(string id)
        {
            UserRecord user;
            return id != null && _users.TryGetValue(id, out user) ? user : null;
        }

        public UserRecord FindBySession(string session)
        {
            if (string.IsNullOrEmpty(session))
            {
                return null;
            }
            foreach (UserRecord user in _users.Values)
            {
                if (user.session == session)
                {
                    return user;
                }
            }
            return null;
        }

        // the user whose account is linked to that social network id
        public UserRecord FindBySocialId(string socialId)
        {
            foreach (UserRecord user in _users.Values)
            {
                foreach (UserRecord.SocialLink link in user.social_network_data.Values)
                {
                    if (link.id == socialId)
                    {
                        return user;
                    }
                }
            }
            return null;
        }

        public UserRecord Create()
        {
            UserRecord user = new UserRecord { id_user = Guid.NewGuid().ToString("N").Substring(0, 16) };
            user.nick = "Player" + (_users.Count + 1);
            _users.Add(user.id_user, user);
            return user;
        }

        // a new session, which ends the user's last one
        public string OpenSession(UserRecord user)
        {
            user.session = Guid.NewGuid().ToString("N");
            return user.session;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_users, Formatting.Indented));
        }
    }
}
