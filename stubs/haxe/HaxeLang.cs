// Stand-in for the haxe runtime's haxe.lang classes that the haxe-generated files call (the project holds IHxObject and EmptyObject).
using System;
using System.Collections.Generic;

namespace haxe.lang
{
    // Base of every haxe class: the dynamic field access that generated classes override; unknown fields are absent.
    public class HxObject
    {
        public virtual double __hx_setField_f(string field, int hash, double value, bool handleProperties)
        {
            return value;
        }

        public virtual object __hx_setField(string field, int hash, object value, bool handleProperties)
        {
            return value;
        }

        public virtual object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            if (throwErrors)
            {
                throw new MissingFieldException(GetType().Name, field);
            }
            return null;
        }

        public virtual double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
        {
            return Runtime.toDouble(__hx_getField(field, hash, throwErrors, false, handleProperties));
        }

        public virtual object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
        {
            throw new MissingMethodException(GetType().Name, field);
        }

        public virtual void __hx_getFields(haxe.root.Array baseArr)
        {
        }
    }

    // An anonymous haxe object (the generated asserts pass their position this way): fields by hash, objects and numbers apart.
    public class DynamicObject : HxObject
    {
        private readonly Dictionary<int, object> _fields = new Dictionary<int, object>();

        public DynamicObject(int[] hashes, object[] values, int[] fHashes, double[] fValues)
        {
            for (int i = 0; i < hashes.Length; i++)
            {
                _fields[hashes[i]] = values[i];
            }
            for (int i = 0; i < fHashes.Length; i++)
            {
                _fields[fHashes[i]] = fValues[i];
            }
        }

        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            object value;
            return _fields.TryGetValue(hash, out value) ? value : base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
        }

        public override string ToString()
        {
            return string.Join(" ", _fields.Values);
        }
    }

    // A haxe function value.
    public class Function
    {
    }

    // A method of an object taken as a function value.
    public class Closure : Function
    {
        public readonly object target;
        public readonly string field;
        public readonly int hash;

        public Closure(object target, string field, int hash)
        {
            this.target = target;
            this.field = field;
            this.hash = hash;
        }
    }

    // Conversions of dynamic values.
    public static class Runtime
    {
        public static int toInt(object value)
        {
            return value == null ? 0 : value is double d ? (int)d : Convert.ToInt32(value);
        }

        public static double toDouble(object value)
        {
            return value == null ? 0 : Convert.ToDouble(value);
        }
    }
}
