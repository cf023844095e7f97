using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// A shop's or a checkout's counter: per employee slot, the employee's object, the point where
    /// its customer stands and a progress bar that fills while the customer is served.
    /// </summary>
    public class GeneratorView : GeneratorViewBase
    {
        [SerializeField] private GameObject[] _employees = new GameObject[0];
        [SerializeField] private Transform[] _customerPoints = new Transform[0];
        [SerializeField] private Image[] _progressBars = new Image[0];

        /// <summary>
        /// Slots past the last one share the last slot's object.
        /// </summary>
        public GameObject GetEmployeeGameObject(int index)
        {
            if (_employees.Length == 0) return gameObject;
            return _employees[Mathf.Clamp(index, 0, _employees.Length - 1)];
        }

        public override Vector3 GetCostumerPosition(int index)
        {
            if (_customerPoints.Length == 0) return base.GetCostumerPosition(index);
            return _customerPoints[Mathf.Clamp(index, 0, _customerPoints.Length - 1)].position;
        }

        public void StartProduction(int index)
        {
            Image bar = GetProgressBar(index);
            if (bar == null) return;

            bar.gameObject.SetActive(true);
            bar.fillAmount = 0;
        }

        /// <summary>
        /// remaining01 is the share of the serving time still left, from 1 down to 0.
        /// </summary>
        public void UpdateProductionStatus(int index, float remaining01)
        {
            Image bar = GetProgressBar(index);
            if (bar == null) return;

            bar.fillAmount = 1f - Mathf.Clamp01(remaining01);
        }

        public void EndProduction(int index)
        {
            Image bar = GetProgressBar(index);
            if (bar == null) return;

            bar.fillAmount = 1;
            bar.gameObject.SetActive(false);
        }

        private Image GetProgressBar(int index)
        {
            if (index < 0 || index >= _progressBars.Length) return null;
            return _progressBars[index];
        }
    }
}
