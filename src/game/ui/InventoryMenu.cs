/*
 * Shows the local player's main inventory and equipment in two InventoryWidget instances.
 * Initialize resolves its services from the scene container on the first call, looks up the
 * inventories with template ids PLAYERBASE and EQUIPMENT, fetches each one from the warehouse by
 * id and enables its widget; OnDisable disables both widgets.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using Zenject;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.ui;

namespace zaltanix.game.ui
{
  public class InventoryMenu : BasicMenu
  {
    public InventoryWidget equipmentWidget;
    public InventoryWidget inventoryWidget;

    private DiContainer _container;
    private ItemSystem _itemSystem;
    private IWarehouse<Inventory> _inventoryWarehouse;
    private IGameDynamicModel _gameDynamicModel;

    public void Initialize()
    {
      if (_container == null)
      {
        _container = GameObject.FindObjectOfType<SceneContext>().Container;
        _itemSystem = _container.Resolve<ItemSystem>();
        _inventoryWarehouse = _container.Resolve<IWarehouse<Inventory>>();
        _gameDynamicModel = _container.Resolve<IGameDynamicModel>("localplayer");
      }

      // The dynamic model yields only an id holder; the inventory itself comes from the warehouse
      // lookup by that id.
      var idModel = _gameDynamicModel.GetInventoryByTemplateId("PLAYERBASE");
      var model = _inventoryWarehouse.Find(idModel.id);
      inventoryWidget.SetInventory(model);
      inventoryWidget.Enable();

      idModel = _gameDynamicModel.GetInventoryByTemplateId("EQUIPMENT");
      model = _inventoryWarehouse.Find(idModel.id);
      equipmentWidget.SetInventory(model);
      equipmentWidget.Enable();
    }

    private void OnDisable()
    {
      equipmentWidget.Disable();
      inventoryWidget.Disable();
    }
  }
}
