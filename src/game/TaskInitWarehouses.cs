/*
 * Rebuilds every injected warehouse from the local player's dynamic model and the game's static
 * templates, then has the sales system refresh from them. Each dynamic entry is paired with its
 * static template through its templateId, wrapped in a runtime object, and registered, and each
 * warehouse resolves its pending references once all its entries are in. Warehouses are filled in
 * a fixed order because later ones read earlier ones: inventories are given the already filled
 * item warehouse. Characters are built by a public static method so they can be rebuilt on their
 * own.
 */
using zaltanix.core.model.character;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.UI.Core;
using Zaltanix.UI.Core.Presentation;
using DoozyUI;
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.inapp;


namespace zaltanix.game
{
    public class TaskInitWarehouses : Task
    {
        /// <summary>
        /// Only the binding registered with the localplayer id is injected here.
        /// </summary>
        [Inject(Id = "localplayer")] IGameDynamicModel _gameDynamicModel;

        [Inject] IGameStaticModel _gameStaticModel;
        [Inject] IWarehouse<Building> _buildingWarehouse;
        [Inject] IWarehouse<Character> _characterWarehouse;
        [Inject] IWarehouse<Inventory> _inventoryWarehouse;
        [Inject] IWarehouse<Item> _itemWarehouse;
        [Inject] IWarehouse<Player> _playerWarehouse;
        [Inject] ISalesSystem _salesSystem;
        [Inject] IWarehouse<Arena> _arenasWarehouse;
        [Inject] IWarehouse<IIncrementalSale> _incrementalSalesWarehouse;
        [Inject] IncrementalSaleFactory _incrementalSaleFactory;
        [Inject] ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> _characterFactory;
        [Inject] IWarehouse<ChestModel> _chestWarehouse;
        [Inject] ChestFactory _chestFactory;
        
        /// <summary>
        /// Creates buildings, items, inventories and players, so Zenject injects their dependencies
        /// before Init is called.
        /// </summary>
        [Inject] DiContainer _zenject;

        protected override void DoStart()
        {
            // Every warehouse except the character one is emptied first, so running the task again
            // leaves no stale entries; the character warehouse is cleared inside
            // InitCharacterWarehouse.
            _buildingWarehouse.Clear();
            _inventoryWarehouse.Clear();
            _itemWarehouse.Clear();
            _playerWarehouse.Clear();
            _arenasWarehouse.Clear();
            _incrementalSalesWarehouse.Clear();
            _chestWarehouse.Clear();

            foreach (string buildingUid in _gameDynamicModel.Buildings)
            {
                BuildingDynamicModel buildingDynamicModel = _gameDynamicModel.GetBuilding(buildingUid);
                // The dynamic model holds the building's saved state, and its templateId selects
                // the static definition it is built from.
                var buildingStaticModel = _gameStaticModel.GetBuilding(buildingDynamicModel.templateId);

                Building building = _zenject.Resolve<Building>();
                building.Init(buildingStaticModel, buildingDynamicModel);
                _buildingWarehouse.Register(buildingUid, building);
            }

            // This is called once, after every building is registered, so pending references are
            // resolved against the whole set.
            _buildingWarehouse.ResolvePending();

            foreach (string itemUid in _gameDynamicModel.Items)
            {
                ItemDynamicModel itemDynamicModel = _gameDynamicModel.GetItem(itemUid);
                var itemStaticModel = _gameStaticModel.GetItem(itemDynamicModel.templateId);

                Item item = _zenject.Resolve<Item>();
                item.Init(itemStaticModel, itemDynamicModel);
                _itemWarehouse.Register(itemUid, item);
            }

            _itemWarehouse.ResolvePending();
            
            foreach (string inventoryUid in _gameDynamicModel.Inventories)
            {
                InventoryDynamicModel inventoryDynamicModel = _gameDynamicModel.GetInventory(inventoryUid);
                var inventoryStaticModel = _gameStaticModel.GetInventory(inventoryDynamicModel.templateId);

                Inventory inventory = _zenject.Resolve<Inventory>();
                // Inventories receive the item warehouse, which is why items must be registered
                // and resolved before this loop.
                inventory.Init(inventoryStaticModel, inventoryDynamicModel, _itemWarehouse, _gameDynamicModel);
                _inventoryWarehouse.Register(inventoryUid, inventory);
            }

            _inventoryWarehouse.ResolvePending();

            // Characters are built by their factory instead of the container; see
            // InitCharacterWarehouse.
            InitCharacterWarehouse(_gameDynamicModel, _gameStaticModel, _characterWarehouse, _characterFactory);

            foreach (string playerUid in _gameDynamicModel.Players)
            {
                PlayerDynamicModel playerDynamicModel = _gameDynamicModel.GetPlayer(playerUid);

                Player player = _zenject.Resolve<Player>();
                // Players have no static template, so only the dynamic model is used.
                player.Init(playerDynamicModel);
                _playerWarehouse.Register(playerUid, player);
            }

            _playerWarehouse.ResolvePending();
            
            // Arenas come from static data alone, so the set registered does not depend on the
            // player's saved state.
            foreach (var arenaUid in _gameStaticModel.Arenas)
            {
                var arena = new Arena(_gameStaticModel.GetArena(arenaUid));
                _arenasWarehouse.Register(arenaUid, arena);
            }
            
            _arenasWarehouse.ResolveAllReferences();

            foreach (var incrementalSaleUID in _gameDynamicModel.IncrementalSales)
            {
                var incrementalSaleDynamicModel = _gameDynamicModel.GetIncrementalSale(incrementalSaleUID);
                // A uid whose dynamic model is missing is skipped rather than registered with no
                // sale.
                if (incrementalSaleDynamicModel != null)
                {
                    var incrementalSale = _incrementalSaleFactory.Create();
                    incrementalSale.AssociateWith(incrementalSaleDynamicModel);
                    _incrementalSalesWarehouse.Register(incrementalSaleUID, incrementalSale);
                }
            }

            _incrementalSalesWarehouse.ResolvePending();
            
            // Player chests and free chests share one warehouse, keyed by the chest's own id
            // rather than the list key; a chest whose dynamic model or template is missing is
            // skipped.
            foreach (string chestId in _gameDynamicModel.PlayerChests)
            {
                ChestDynamicModel chestDynamicModel = _gameDynamicModel.GetPlayerChest(chestId);
                if (chestDynamicModel != null)
                {
                    ChestStaticModel chestStaticModel = _gameStaticModel.GetChest(chestDynamicModel.templateId);
                    if (chestStaticModel != null)
                    {
                        ChestModel chestModel = _chestFactory.Create();
                        chestModel.Init(chestDynamicModel, chestStaticModel);
                        _chestWarehouse.Register(chestDynamicModel.id, chestModel);
                    }
                }
            }
            
            foreach (string chestId in _gameDynamicModel.FreeChests)
            {
                ChestDynamicModel chestDynamicModel = _gameDynamicModel.GetFreeChest(chestId);
                if (chestDynamicModel != null)
                {
                    ChestStaticModel chestStaticModel = _gameStaticModel.GetChest(chestDynamicModel.templateId);
                    if (chestStaticModel != null)
                    {
                        ChestModel chestModel = _chestFactory.Create();
                        chestModel.Init(chestDynamicModel, chestStaticModel);
                        _chestWarehouse.Register(chestDynamicModel.id, chestModel);
                    }
                }
            }
            
            _chestWarehouse.ResolvePending();


            // Runs after all warehouses are filled, so the sales system refreshes from the rebuilt
            // contents.
            _salesSystem.RefreshWarehouses();

            Complete();
        }

        /// <summary>
        /// Clears and refills the character warehouse with every listed character, then the main
        /// character, then resolves pending references. Because it is public and static and takes
        /// its models, warehouse and factory as arguments, it can be called outside this task.
        /// </summary>
        public static void InitCharacterWarehouse(IGameDynamicModel gameDynamicModel, IGameStaticModel gameStaticModel, IWarehouse<Character> characterWarehouse, ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> characterFactory)
        {
            characterWarehouse.Clear();

            foreach (string characterUid in gameDynamicModel.Characters)
            {
                InitCharacter(gameDynamicModel.GetCharacter(characterUid), gameStaticModel, characterWarehouse, characterFactory);
            }

            // The main character is fetched through its own getter and registered after the listed
            // characters, under its own id.
            InitCharacter(gameDynamicModel.GetMainCharacter(), gameStaticModel, characterWarehouse, characterFactory);

            characterWarehouse.ResolvePending();
        }

        static void InitCharacter(CharacterDynamicModel dynamicModel, IGameStaticModel gameStaticModel, IWarehouse<Character> characterWarehouse, ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel> characterFactory)
        {
            // The template is found by templateId, and the character is registered under the
            // dynamic model's id, so the warehouse key comes from the model and not from the uid
            // used to fetch it.
            CharacterStaticModel charStaticModel = gameStaticModel.GetCharacter(dynamicModel.templateId);
            Character character = characterFactory.Create(charStaticModel, dynamicModel);

            characterWarehouse.Register(dynamicModel.id, character);
        }
    }
}
