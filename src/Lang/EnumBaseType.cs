/*
 * Gives classes an enum-like base type. Each instance takes the next number from one static
 * counter, so Value both orders and identifies instances across every subclass. Name holds the
 * constructor's name in upper case. Comparison and equality look only at Value. The Parse methods
 * map text to a public static field of a type, and fall back to that type's default value when no
 * field matches.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using System;
using System.Reflection;
using UnityEngine;

namespace Zaltanix.Lang
{
    public abstract class EnumBaseType : IComparable<EnumBaseType>, IEquatable<EnumBaseType>
    {
        /// <summary>
        /// Shared by every subclass, so values are unique across all EnumBaseType types. The
        /// throwaway instance built in Parse's fallback also takes a number from it.
        /// </summary>
        private static int id = 0;
        public int Value { get; protected set; }
        public string Name { get; protected set; }

        public EnumBaseType(string name)
        {
            Value = id++;
            Name = name.ToUpper();
        }

        /// <summary>
        /// Orders by creation number, and null ranks below every instance.
        /// </summary>
        public int CompareTo(EnumBaseType other)
        {
            if (other.IsNull())
                return 1;
            return Value.CompareTo(other.Value);
        }

        public bool Equals(EnumBaseType other)
        {
            if (other.IsNull())
                return false;
            return Value == other.Value;
        }

        public static bool operator ==(EnumBaseType stat, EnumBaseType other)
        {
            // Null on the left equals only null on the right. Otherwise Equals decides, which
            // compares Value.
            if (stat.IsNull())
                if (other.IsNull())
                    return true;
                else
                    return false;

            return stat.Equals(other);
        }

        public static bool operator !=(EnumBaseType stat, EnumBaseType other)
        {
            return !(stat == other);
        }

        public static TRet Parse<TRet>(string name)
        {
            return Parse<TRet, TRet>(name);
        }

        public static TRet[] Parse<TRet>(string[] names)
        {
            return Parse<TRet, TRet>(names);
        }

        public static TRet[] Parse<TRet, TVal>(string[] names)
        {
            TRet[] retList = new TRet[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                retList[i] = Parse<TRet, TVal>(names[i]);
            }
            return retList;
        }

        /// <summary>
        /// TVal is the type searched and TRet the type the field is cast to. The lookup ignores
        /// case, trims the input and includes inherited public static fields, so " fire " finds a
        /// field named FIRE on TVal or a base class.
        /// </summary>
        public static TRet Parse<TRet, TVal>(string name)
        {
            name = name.Trim();
            Type t = typeof(TVal);
            FieldInfo info = t.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy);
            // GetDefaultValue is an instance method, so with no match an instance is built through
            // a constructor taking one string. The error is logged and that instance's default is
            // returned.
            if (info == null)
            {
                MethodInfo method = t.GetMethod("GetDefaultValue");
                var homeTypeInstance = Activator.CreateInstance(t, "new");
                Debug.LogError(name + " is not defined for type " + t);
                return (TRet)method.Invoke(homeTypeInstance, null);
            }

            return (TRet)info.GetValue(null);
        }

        public abstract EnumBaseType GetDefaultValue();

        public override string ToString()
        {
            return Name;
        }
    }
}
