// Stand-in for EnhancedScroller (recycling scroll list, the in-house variant): EnhancedScroller, its delegate and cell interfaces.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerCellView
    {
        string cellIdentifier { get; set; }
        int cellIndex { get; set; }
        int dataIndex { get; set; }
        bool active { get; set; }
        void RefreshCellView();
    }

    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    /// <summary>
    /// A list of cells that asks its delegate for every cell on ReloadData. Cells come from a prefab
    /// (recycled per prefab) or from a cell controller that shows a view for a data object.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        private readonly List<IEnhancedScrollerCellView> _activeCells = new List<IEnhancedScrollerCellView>();
        private readonly List<KeyValuePair<Component, Component>> _recycled = new List<KeyValuePair<Component, Component>>();
        private readonly Dictionary<Component, Component> _prefabOfCell = new Dictionary<Component, Component>();
        private MonoBehaviour _cellController;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        /// <summary>Sets the controller whose Show(model) gives the view of a data object (GetCellView(object)).</summary>
        public void SetCellController(MonoBehaviour cellController)
        {
            _cellController = cellController;
        }

        /// <summary>Drops the current cells and asks the delegate for the count and every cell.</summary>
        public void ReloadData()
        {
            RecycleAllCells();
            if (Delegate == null)
                return;

            // Every cell is requested at once and kept, with no per-cell size and no culling to
            // the visible area, unlike the public EnhancedScroller, which creates views only for
            // cells in view.
            int count = Delegate.GetNumberOfCells(this);
            for (int dataIndex = 0; dataIndex < count; dataIndex++)
            {
                IEnhancedScrollerCellView cell = Delegate.GetCellView(this, dataIndex, dataIndex);
                if (cell == null)
                    continue;

                cell.cellIndex = dataIndex;
                cell.dataIndex = dataIndex;
                cell.active = true;
                _activeCells.Add(cell);
                cell.RefreshCellView();
            }
        }

        /// <summary>A cell made from the prefab (a recycled one when there is one), under the scroller.</summary>
        public IEnhancedScrollerCellView GetCellView(IEnhancedScrollerCellView cellPrefab)
        {
            var prefab = cellPrefab as Component;
            if (prefab == null)
                return null;

            Component cell = null;
            int index = _recycled.FindIndex(pair => pair.Key == prefab && pair.Value != null);
            if (index >= 0)
            {
                cell = _recycled[index].Value;
                _recycled.RemoveAt(index);
            }
            else
            {
                cell = Instantiate(prefab, transform);
                _prefabOfCell[cell] = prefab;
            }

            cell.gameObject.SetActive(true);
            var view = (IEnhancedScrollerCellView)cell;
            view.cellIdentifier = prefab.name;
            return view;
        }

        /// <summary>The view the cell controller shows for this data object.</summary>
        public IEnhancedScrollerCellView GetCellView(object data)
        {
            if (_cellController == null)
            {
                Debug.LogError("EnhancedScroller " + name + ": GetCellView(data) needs SetCellController first");
                return null;
            }

            MethodInfo show = FindShow(_cellController.GetType(), data);
            if (show == null)
            {
                Debug.LogError("EnhancedScroller " + name + ": the cell controller has no Show method for " + data);
                return null;
            }

            object view = show.Invoke(_cellController, new[] { data });
            var component = view as Component;
            if (component != null)
            {
                component.transform.SetParent(transform, false);
                var cell = component as IEnhancedScrollerCellView ?? component.GetComponent<IEnhancedScrollerCellView>();
                if (cell != null)
                    cell.cellIdentifier = component.name;
                return cell;
            }
            return view as IEnhancedScrollerCellView;
        }

        private static MethodInfo FindShow(System.Type type, object data)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name == "Show" && parameters.Length == 1 && (data == null || parameters[0].ParameterType.IsInstanceOfType(data)))
                    return method;
            }
            return null;
        }

        private void RecycleAllCells()
        {
            foreach (IEnhancedScrollerCellView cell in _activeCells)
            {
                cell.active = false;
                var component = cell as Component;
                if (component == null)
                    continue;

                Component prefab;
                if (_prefabOfCell.TryGetValue(component, out prefab))
                {
                    component.gameObject.SetActive(false);
                    _recycled.Add(new KeyValuePair<Component, Component>(prefab, component));
                }
            }
            _activeCells.Clear();
        }
    }
}
