/*
 * Drives a city building test menu: it lists the injected BuildingSystem's buildings in an
 * EnhancedScroller, lets a cell pick the selected building, and turns button clicks into
 * BuildingSystem calls whose error code is shown in resultLabel. Initialize must run first, since
 * it sets the scroller delegate, calls BuildingSystem.Init and fills the template dropdown that
 * the create buttons read. Each frame Update advances building time, finishes completed builds and
 * redraws the timer label for the selected building. After a successful action the resource and
 * stats labels are redrawn, and the scroller is reloaded whenever the number of buildings may have
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using Zenject;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.ui;
using System.Collections.Generic;

namespace zaltanix.game.ui
{
  public class CityBuildingMenu : BasicMenu, IEnhancedScrollerDelegate
  {
    [Inject]
    BuildingSystem _buildingSystem;

    [Inject]
    IGameStaticModel _gameStaticModel;

    [Inject]
    UserController _userController;

    [Inject(Id = "localUserView")]
    UserView _userView;

    public EnhancedScroller buildingsScroller;
    public BuildingCellView buildingsCellViewPrefab;

    public TMP_Dropdown templateIdDropdown;
    public TMP_Text timeLeftLabel;
    public TMP_Text statsLabel;
    public TMP_Text resultLabel;
    public TMP_Text resourcesLabel;

    /// <summary>
    /// Gets a building only through SetSelectedBuilding, the callback given to each cell; while it
    /// is null the labels read NO BUILDING SELECTED and every button that acts on the selection
    /// stops with an error.
    /// </summary>
    private Building _selectedBuilding;

    public void Initialize()
    {
      buildingsScroller.Delegate = this;
      _selectedBuilding = null;

      // Init runs before ReloadData below, which asks GetNumberOfCells and GetCellView for the
      // buildings list.
      _buildingSystem.Init();
      InitializeTemplateIdsDropdown();

      buildingsScroller.ReloadData();

      timeLeftLabel.text = "";
      statsLabel.text = "NO BUILDING SELECTED";
      resultLabel.text = "";

      RefreshResources();
    }

    void Update()
    {
      if (_buildingSystem != null)
      {
        // Time is advanced once per frame, before any building is checked.
        _buildingSystem.UpdateTime();

        for (int i = 0; i < _buildingSystem.buildings.Count; i++)
        {
          var building = _buildingSystem.buildings[i];
          // An in-progress build that reports completion is finished; otherwise a boosted building
          // has its boost state updated, even while its build is still running.
          if (building.IsBuilding && _buildingSystem.CheckBuildCompletion(building.Id)) {
            FinishBuild(building);
          }
          else if (building.IsBoosted)
          {
            _buildingSystem.UpdateBoostState(building.Id);
          }
        }
      }

      if (_selectedBuilding != null)
      {
        // Produces text such as BUILD TIME LEFT: 12s, BOOST TIME LEFT: 0s, using 0s for whichever
        // phase is not active.
        var timeLeftText = "BUILD TIME LEFT: ";
        if (_selectedBuilding.IsBuilding)
        {
          var timeLeft = _buildingSystem.CalculateBuildRemainingTime(_selectedBuilding.Id, _selectedBuilding.Level);
          timeLeftText += timeLeft + "s";
        }
        else
        {
          timeLeftText += "0s";
        }

        timeLeftText += ", BOOST TIME LEFT: ";
        if (_selectedBuilding.IsBoosted)
        {
          var timeLeft = _buildingSystem.CalculateRemainingBoostTime(_selectedBuilding.Id);
          timeLeftText += timeLeft + "s";
        }
        else
        {
          timeLeftText += "0s";
        }

        timeLeftLabel.text = timeLeftText;
      }
      else
      {
        timeLeftLabel.text = "NO BUILDING SELECTED";
      }
    }

    private void InitializeTemplateIdsDropdown()
    {
      templateIdDropdown.ClearOptions();
      var options = new List<string>();
      // Each option's text is the template id itself, which the create buttons read back from the
      // selected option.
      foreach (var buildingId in _gameStaticModel.Buildings)
      {
        _gameStaticModel.GetBuilding(buildingId);
        options.Add(buildingId);
      }

      templateIdDropdown.AddOptions(options);
    }

    void SetSelectedBuilding(Building building)
    {
      _selectedBuilding = building;
      RefreshStats();
    }

    void RefreshStats()
    {
      if (_selectedBuilding == null)
      {
        statsLabel.text = "NO BUILDING SELECTED";
      }
      else
      {
        statsLabel.text = _selectedBuilding.Id + ", template: " + _selectedBuilding.TemplateId + ", level: " + _selectedBuilding.Level;
      }
    }

    #region IEnhancedScrollerDelegate
    // if you want to have more than one scroller type, a good way to 
    // determine which scroller is calling might be to look at the 
    // name of the scroller's GameObject
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
      // The count follows the live buildings list, so the scroller must be reloaded after
      // buildings are added or removed.
      return _buildingSystem.buildings.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
      // Every cell has the same fixed size of 200, whatever building it shows.
      return 200f;
    }

    // This does not have to be typed as EnhancedScrollerCellView, it can be
    // any type that inherits from EnhancedScrollerCellView
    public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
      // first, we get a cell from the scroller by passing a prefab.
      // if the scroller finds one it it's pool of reusable cells, it will return that one
      // if not, it will instantiate a new cell
      BuildingCellView cellView = scroller.GetCellView(buildingsCellViewPrefab) as BuildingCellView;

      // set the name of the game object to the cell's data index.
      // this is optional, but it helps up debug the objects in 
      // the scene hierarchy.
      cellView.name = "Cell " + dataIndex.ToString();

      var building = _buildingSystem.buildings[dataIndex];
      cellView.SetData(building);
      // A recycled cell gets fresh data and the callback each time it is shown;
      // SetSelectedBuilding as the callback is how a cell's building becomes the selection.
      cellView.SetCallback(SetSelectedBuilding);

      return cellView;
    }
    #endregion

    void RefreshResources()
    {
      var resourcesStr = "";
      foreach (var resourceId in _gameStaticModel.Resources)
      {
        if (resourcesStr.Length > 0)
        {
          resourcesStr += ", ";
        }
        var amount = 0;
        amount = _userController.GetResourceAmount(resourceId);

        resourcesStr += resourceId + ": " + amount;
      }

      resourcesLabel.text = resourcesStr;
    }

    void RefreshResultLabel(int error)
    {
      // Any code other than BuildingsNone counts as a failure and is printed as its raw number
      // after ERROR:.
      if (error != ErrorCodes.BuildingsNone)
      {
        resultLabel.text = "ERROR: " + error;
        return;
      }

      resultLabel.text = "SUCCESS";
    }


    void FinishBuild(Building building)
    {
      var error = _buildingSystem.FinishBuild(building.Id);
      RefreshResultLabel(error);

      // Reference comparison: the stats are redrawn only when the finished building is the one
      // currently selected.
      if (_selectedBuilding == building)
      {
        RefreshStats();
      }
    }

    public void OnCreateButtonClick()
    {
      // The selected option's text serves as the template id, and a new building id is requested
      // for that template before creating it.
      var templateId = templateIdDropdown.options[templateIdDropdown.value].text;
      var id = _buildingSystem.GetNewBuildingId(templateId);

      var error = _buildingSystem.Create(id, templateId);
      RefreshResultLabel(error);
      // On failure only the result label changes; resources and the list stay as they were.
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      RefreshResources();
      // Reloading makes the scroller re-read the count so the new building appears.
      buildingsScroller.ReloadData();
    }

    public void OnCreateInstantlyButtonClick()
    {
      var templateId = templateIdDropdown.options[templateIdDropdown.value].text;
      var id = _buildingSystem.GetNewBuildingId(templateId);

      var error = _buildingSystem.CreateInstantly(id, templateId);
      RefreshResultLabel(error);
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      RefreshResources();
      buildingsScroller.ReloadData();
    }

    public void OnBuildButtonClick()
    {
      if (_selectedBuilding == null)
      {
        resultLabel.text = "ERROR: NO BUILDING SELECTED";
        return;
      }

      var error = _buildingSystem.Build(_selectedBuilding.Id, _selectedBuilding.Level);
      RefreshResultLabel(error);
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      RefreshResources();
      RefreshStats();
    }

    public void OnBuildInstantlyButtonClick()
    {
      if (_selectedBuilding == null)
      {
        resultLabel.text = "ERROR: NO BUILDING SELECTED";
        return;
      }

      var error = _buildingSystem.BuildInstantly(_selectedBuilding.Id, _selectedBuilding.Level);
      RefreshResultLabel(error);
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      RefreshResources();
      RefreshStats();
    }

    public void OnCancelButtonClick()
    {
      if (_selectedBuilding == null)
      {
        resultLabel.text = "ERROR: NO BUILDING SELECTED";
        return;
      }

      var error = _buildingSystem.CancelBuild(_selectedBuilding.Id);
      RefreshResultLabel(error);
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      // A level below zero after cancelling drops the selection and reloads the list; RefreshStats
      // below then shows NO BUILDING SELECTED.
      if (_selectedBuilding.Level < 0)
      {
        _selectedBuilding = null;
        buildingsScroller.ReloadData();
      }

      RefreshResources();
      RefreshStats();
    }

    public void OnFinishBuildInstantlyButtonClick()
    {
      if (_selectedBuilding == null)
      {
        resultLabel.text = "ERROR: NO BUILDING SELECTED";
        return;
      }

      var error = _buildingSystem.FinishBuildInstantly(_selectedBuilding.Id);
      RefreshResultLabel(error);
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      RefreshResources();
      RefreshStats();
    }

    public void OnCollectResourcesButtonClick()
    {
      if (_selectedBuilding == null)
      {
        resultLabel.text = "ERROR: NO BUILDING SELECTED";
        return;
      }

      // Collecting returns an amount rather than an error code, so the label reports success
      // whatever the amount; the resource id is read from the template's resource_produced entry
      // at the building's current level, so that level must be a valid index into it.
      var amount = _buildingSystem.CollectResources(_selectedBuilding.Id);
      var resourceId = _gameStaticModel.GetBuilding(_selectedBuilding.TemplateId).resource_produced[_selectedBuilding.Level];
      resultLabel.text = "SUCCESS, resources collected: " + amount + ", resource id: " + resourceId;
      RefreshResources();
    }

    public void OnBoostProductionButtonClick()
    {
      if (_selectedBuilding == null)
      {
        resultLabel.text = "ERROR: NO BUILDING SELECTED";
        return;
      }

      var error = _buildingSystem.BoostProduction(_selectedBuilding.Id);
      RefreshResultLabel(error);
      if (error != ErrorCodes.BuildingsNone)
      {
        return;
      }

      RefreshResources();
    }
  }
}
