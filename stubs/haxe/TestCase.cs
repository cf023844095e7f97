// Stand-in for the haxe runtime's haxe.unit.TestCase: the base of the haxe-generated tests; a failed assert throws.
using System;

namespace haxe.unit
{
    public class TestCase : haxe.lang.HxObject
    {
        // the generated constructors pass haxe.lang.EmptyObject.EMPTY, which the project itself declares
        public TestCase(object empty)
        {
        }

        public static void __hx_ctor_haxe_unit_TestCase(TestCase __hx_this)
        {
        }

        public virtual void setup()
        {
        }

        public virtual void assertTrue(bool b, object c = null)
        {
            if (!b)
            {
                Fail("expected true but was false", c);
            }
        }

        public virtual void assertFalse(bool b, object c = null)
        {
            if (b)
            {
                Fail("expected false but was true", c);
            }
        }

        public virtual void assertEquals<T>(T expected, T actual, object c = null)
        {
            if (!Equals(expected, actual))
            {
                Fail("expected '" + expected + "' but was '" + actual + "'", c);
            }
        }

        private static void Fail(string message, object position)
        {
            throw new Exception(position == null ? message : message + " (" + position + ")");
        }
    }
}
