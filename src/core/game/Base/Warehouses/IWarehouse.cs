using System;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Base.Warehouses
{
	/// <summary>
	/// Models of one kind by id. Registered models may refer to others that arrive later: those
	/// whose references can't be resolved yet wait until a later resolve.
	/// </summary>
	public interface IWarehouse<T> : IEnumerable<T>
	{
		void Register(string id, T model);
		void Unregister(string id);
		void RegisterAndResolve(string id, T model);
		T Find(string id);
		IEnumerable<T> Find(Func<T, bool> filter);
		void Clear();
		bool ResolveReferences(string id);
		bool ResolveReferences(T model);
		bool ResolveAllReferences();
		bool ResolvePending();
		bool ResolveFailed();
	}
}
