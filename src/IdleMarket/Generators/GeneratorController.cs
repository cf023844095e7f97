using System.Collections.Generic;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// A shop: one EmployeeController per employee. An employee who waits for a customer takes the
    /// first person of the waiting zone who has not visited this shop yet.
    /// </summary>
    public class GeneratorController : GeneratorControllerBase
    {
        [Inject] private MarketSystem _marketSystem;
        [Inject] private DiContainer _container;

        private readonly List<EmployeeController> _employees = new List<EmployeeController>();
        private readonly List<EmployeeModel> _employeeModels = new List<EmployeeModel>();

        public GeneratorView GeneratorView => _view as GeneratorView;

        /// <summary>
        /// Called again after a hire: employees already at work keep their controllers.
        /// </summary>
        public override void Init(GeneratorModel model)
        {
            if (_model != model)
            {
                _employees.Clear();
                _employeeModels.Clear();
            }

            base.Init(model);
            model.SyncEmployees();

            for (int i = 0; i < model.shopEmployees.Count; i++)
            {
                EmployeeModel employeeModel = model.shopEmployees[i];
                if (i < _employeeModels.Count && _employeeModels[i] == employeeModel)
                {
                    continue;
                }

                var employee = new EmployeeController(employeeModel, GeneratorView, model);
                _container.Inject(employee);

                if (i < _employees.Count)
                {
                    _employees[i] = employee;
                    _employeeModels[i] = employeeModel;
                }
                else
                {
                    _employees.Add(employee);
                    _employeeModels.Add(employeeModel);
                }
            }

            while (_employees.Count > model.shopEmployees.Count)
            {
                _employees.RemoveAt(_employees.Count - 1);
                _employeeModels.RemoveAt(_employeeModels.Count - 1);
            }
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (!_model.IsBuilt) return;

            foreach (EmployeeController employee in _employees)
            {
                if (employee.IsWaitingCustomer())
                {
                    PeopleController customer = _marketSystem.GetCustomer(_model.bitId);
                    if (customer != null)
                    {
                        employee.SetCustomer(customer);
                    }
                }

                employee.Tick(deltaTime);
            }
        }

        /// <summary>
        /// Puts a customer straight at the counter of the given employee, already being served
        /// (used when the market is filled after time away).
        /// </summary>
        public void SetPeopleOnEmployee(EmployeeModel employeeModel, PeopleController people)
        {
            int index = _employeeModels.IndexOf(employeeModel);
            if (index < 0) return;

            _employees[index].SetInstatnCustomer(people);
        }

        public override void SetPosition(Transform point)
        {
            base.SetPosition(point);

            foreach (EmployeeController employee in _employees)
            {
                employee.RefreshPeoplePoint();
            }
        }

        public override void Reset()
        {
            base.Reset();
            _employees.Clear();
            _employeeModels.Clear();
            _view.Reset();
            _model = null;
        }
    }
}
