/*
 * Animates one employee. StartWork and StopWork toggle the animator's "working" flag. While
 * working, Tick fires "work_variation" first after 0.2–2 s, then every 1–3 s.
 */
using UnityEngine;


namespace Zaltanix.IdleMarket.Generators
{
	public class EmployeeView
	{
		private Animator _animator;
		private EmployeeModel _model;

		private bool _working;
		
		private float _timerBreakAnimation;

		public EmployeeView(EmployeeModel model, GameObject employeeObject)
		{
			_model = model;

			// May be null when the object has no Animator. Every use checks first.
			_animator = employeeObject.GetComponent<Animator>();

		}

		public void StartWork()
		{
			if (_animator != null)
			{
				_animator.SetBool("working", true);
			}

			_working = true;
			_timerBreakAnimation = Random.Range(0.2f, 2.0f);
		}

		public void StopWork()
		{
			if (_animator != null)
			{
				_animator.SetBool("working", false);
			}
			
			_working = false;
		}

		public void Tick(float deltaTime)
		{
			if(_working)
			{
				_timerBreakAnimation -= deltaTime;

				if(_timerBreakAnimation < 0.0f)
				{
					if(_animator != null)
					{
						_animator.SetTrigger("work_variation");
					}

					_timerBreakAnimation = Random.Range(1.0f, 3.0f);
				}
			}
		}
	}
}
