/*
 * Exposes the local user's model to the rest of the game: nick, Elo, resources, shield and social
 * network data, plus reactive subscriptions to Elo and resources. The installer binds this
 * controller as a singleton and binds its InitialView under the localUserView id. That is the same
 * view this controller injects, so after Initialize the view field and the inherited View refer to
 * one object. Resource changes are written straight to the model's reactive properties, which
 * notify every subscriber.
 */
using zaltanix.buildings;

using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.core.model.character;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.json;

using System;
using System.Collections.Generic;
using UniRx;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase.user
{
    /// <summary>
    /// Binds the scene's UserController instance for all its interfaces and for itself, and binds
    /// its InitialView by id so the controller's localUserView injection receives it.
    /// </summary>
    public class DIUserControllerInstaller : MonoInstaller<DIUserControllerInstaller>
    {
        public UserController userController;
        public override void InstallBindings()
        {
            Container
                .BindAllInterfacesAndSelf<UserController>()
                .To<UserController>()
                .FromInstance(userController)
                .AsSingle();
            
            Container
                .Bind<UserView>()
                .WithId("localUserView")
                .FromInstance(userController.InitialView)
                .AsSingle();
        }
    }
    
    public class UserController : MonoController<UserModel, UserView>
    {
        #region DI

        [Inject] private IMessageBusGlobalSubscriber dispatcher;
        [Inject(Id = "localUserView")] private UserView view;
        [Inject] private BuildingSystem _buildingSystem;
        [Inject] private CallFactory _callFactory;
        [Inject] private IWarehouse<Character> _characterWarehouse;

        #endregion
        
        /// <summary>
        /// Holds the subscriptions handed out by SubscribeElo and SubscribeLocal so that
        /// UnSubscribeLocalAll can dispose them together.
        /// </summary>
        protected List<IDisposable> localSubscriptions = new List<IDisposable>();


        /// <summary>
        /// Overrides MonoController.Dispose without calling it, so the user view's GameObject is
        /// not destroyed on disposal.
        /// </summary>
        public override void Dispose()
        {
        }
        
        public override void Initialize()
        {
            base.Initialize();
            // base.Initialize sets View to InitialView, so Show reuses that object through
            // ProvideView and pushes its own model back into it with UpdateView.
            Show(this.view.Model);
        }


        public IDisposable SubscribeElo(Action<int> lambda)
        {
            IDisposable subscription = view.Model.elo.Subscribe(lambda);
            this.localSubscriptions.Add(subscription);

            return subscription;
        }
        
        public IDisposable SubscribeLocal(string resourceName, Action<int> lambda)
        {
            // An unknown resource name returns null and subscribes nothing.
            if (!this.view.Model.resources.ContainsKey(resourceName))
            {
                return null;
            }
            IDisposable subscription = this.view.Model.resources[resourceName].Subscribe(lambda);
            this.localSubscriptions.Add(subscription);
            
            return subscription;
        }

        public void UnSubscribeLocal(IDisposable subscription)
        {
            if (this.localSubscriptions.Contains(subscription))
            {
                this.localSubscriptions.Remove(subscription);
            }
            
            // The subscription is disposed even if this controller did not hand it out.
            subscription.Dispose();
        }
        public void UnSubscribeLocalAll()
        {
            foreach (IDisposable subscription in this.localSubscriptions)
            {
                subscription.Dispose();
            }
            
            this.localSubscriptions.Clear();
        }

        public int GetResourceAmount(string resourceName)
        {
            // If the view, the model or the resource key is absent, the result is 0, so an unknown
            // resource reads as an empty one.
            if (this.view != null && this.view.Model != null && this.view.Model.resources.ContainsKey(resourceName))
            {
                return this.view.Model.resources[resourceName].Value;
            }
            return 0;
        }

        public int AddResourceAmount(string resourceName, int amount)
        {
            if (this.view.Model.resources.ContainsKey(resourceName))
            {
                this.view.Model.resources[resourceName].Value += amount;
                return this.GetResourceAmount(resourceName);
            }
            return 0;
        }
        

        public int SpendResource(string resourceName, int amount)
        {
            if (this.view.Model.resources.ContainsKey(resourceName))
            {
                // The amount is subtracted as given, with no floor at zero. The new total is
                // returned, or 0 when the resource is unknown.
                this.view.Model.resources[resourceName].Value -= amount;
                return this.GetResourceAmount(resourceName);
            }
            return 0;
        }

        public bool ConvertResourcesFromPremium(string premiumResource, string resourceName, int amount)
        {
            CallUserConvertResource call = _callFactory.Create<CallUserConvertResource>();
            // The premium check is strict, so with 10 premium and a cost of 10 the conversion is
            // refused. An unknown premiumResource key makes the indexer throw
            // KeyNotFoundException. On success the local totals change at once, before the server
            // answers, and a failed call only raises SyncErrorEvent.
            var needPremiumAmount = _buildingSystem.GetPremiumForResource(resourceName, amount);
            if (this.view.Model.resources[premiumResource].Value > needPremiumAmount)
            {
                call.amount = amount;
                call.resource = resourceName;
                call.Call(callObject =>
                    {

                    },
                    callObject =>
                    {
                        dispatcher.Notify(new SyncErrorEvent());
                    });

                this.view.Model.resources[premiumResource].Value -= needPremiumAmount;
                this.view.Model.resources[resourceName].Value += amount;
                return true;
            }

            return false;
        }
        public string GetIdUser()
        {
            return this.view.Model.Id;
        }

        public string GetNick()
        {
            return this.view.Model.nick.Value;
        }
        public int GetElo()
        {
            return this.view.Model.elo.Value;
        }

        public string GetShieldUntil()
        {
            return this.view.Model.ShieldUntil;
        }

        public string GetLastAttackRecieved()
        {
            return this.view.Model.LastAttackRecieved;
        }
        public Dictionary<string, UserModel.SocialNetworkData> GetSocialNetworkData()
        {
            return this.view.Model.social_network_data;
        }
        public UserModel.SocialNetworkData GetSocialNetworkDataByName(string socialNetwork)
        {
            UserModel.SocialNetworkData data = null;
            if (this.view.Model.social_network_data.TryGetValue(socialNetwork, out data))
            {
                return data;
            }

            return null;
        }

        public int GetUserCurrentLevel()
        {
            // Looks up the main player's Character under MAIN_PLAYER- followed by the user id, for
            // example MAIN_PLAYER-42 for id 42. The result is -1 when no such character is stored.
            Character character = _characterWarehouse.Find("MAIN_PLAYER-" + View.Model.id_user);
            if (character != null)
            {
                return character.Level;
            }

            return -1;
        }
    }
}
