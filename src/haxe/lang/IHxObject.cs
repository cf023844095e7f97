/*
 * Declares dynamic field access for Haxe-runtime objects, where each call takes a field name
 * together with an int hash. Methods ending in _f pass or return the value as a double, and the
 * others use Object. The lookup, set, get, invoke and delete methods cover single fields, and
 * __hx_getFields fills an array that the caller supplies.
 */
using System;

namespace haxe.lang {
	public enum EmptyObject {
		EMPTY,
	}

	public interface IHxObject{
		bool __hx_deleteField(string field, int hash);
		Object __hx_lookupField(string field, int hash, bool throwErrors, bool isCheck);
		double __hx_lookupField_f(string field, int hash, bool throwErrors);
		Object __hx_lookupSetField(string field, int hash, Object value);
		double __hx_lookupSetField_f(string field, int hash, double value);
		double __hx_setField_f(string field, int hash, double value, bool handleProperties);
		Object __hx_setField(string field, int hash, Object value, bool handleProperties);
		Object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties);
		double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties);
		Object __hx_invokeField(string field, int hash, haxe.root.Array dynargs);
		void __hx_getFields(haxe.root.Array baseArr);
	}
}
