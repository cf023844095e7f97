/*
 * Base for the chest service requests, holding the injected dynamic model, static model and local
 * player. Its Time and Id setters add the lowercase keys "time" and "id", not the capitalised keys
 * used by the building calls.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;

namespace zaltanix.coreserver.calls.chests
{
    public class CallChestsBase : CallBase
    {
        [Zenject.Inject(Id = "localplayer" )] public IGameDynamicModel dynamicData;
        [Zenject.Inject] public IGameStaticModel    gameData;
        [Zenject.Inject(Id = "localplayer" )] public UserModel      player;

      

        [JsonIgnore]
        public int Time
        {
            set { AddParameter("time", value.ToString()); }
        }

          
        [JsonIgnore]
        public string Id
        {
            set { AddParameter("id", value); }
        }
    }
}
