/*
 * A map over object keys and values, layered on IHxObject's dynamic field access; keys and
 * iterator return plain objects.
 */
using haxe.lang;

namespace haxe{
	public interface IMap:IHxObject {
		object get(object k);
		void set(object k, object v);
		bool exists(object k);
		bool remove(object k);
		object keys();
		object iterator();
		string toString();
	}
}
