using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Frameworks.Services;
using Zenject;
using zaltanix.ui;

namespace zaltanix.game.ui
{
  public class LevelMenu : BasicMenu, IEnhancedScrollerDelegate
  {
    public EnhancedScroller scroller;

    private List<LevelData> _dataList;

    public void Initialize()
    {
      if (_dataList == null)
      {
        scroller.Delegate = this;
        _dataList = new List<LevelData>();
        for (var i = 0; i < 1000; i++)
        {
          LevelData data = new LevelData();
          data.text = "Level " + i;
          _dataList.Add(data);
        }
        GenericPooledController _dataAdapter = GameObject.FindObjectOfType<SceneContext>().Container.Resolve<PooledByTypeController>().FindPool("LevelCellView");
        scroller.SetCellController(_dataAdapter);
        scroller.ReloadData();
      }
    }

    #region IEnhancedScrollerDelegate
    // if you want to have more than one scroller type, a good way to 
    // determine which scroller is calling might be to look at the 
    // name of the scroller's GameObject
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
      return _dataList.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
      return 100f;
    }

    // This does not have to be typed as EnhancedScrollerCellView, it can be
    // any type that inherits from EnhancedScrollerCellView
    public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
      // first, we get a cell from the scroller by passing the cell's data.
      // if the scroller finds one it it's pool of reusable cells, it will return that one
      // if not, it will instantiate a new cell
      LevelCellView cellView = scroller.GetCellView(_dataList[dataIndex]) as LevelCellView;

      // set the name of the game object to the cell's data index.
      // this is optional, but it helps up debug the objects in 
      // the scene hierarchy.
      cellView.name = "Cell " + dataIndex.ToString();

      return cellView;
    }
    #endregion
  }
}
