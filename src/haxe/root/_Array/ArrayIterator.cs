/*
 * Walks a haxe Array from index 0 up to the length read when the iterator is built: hasNext
 * compares the cursor i with len, and next returns the element at i and moves i forward. The
 * EmptyObject constructor leaves the fields unset, while the Array constructor runs the static
 * helper that fills them. The remaining overrides let the runtime read, write, list and invoke
 * these fields and methods by hash, handing unknown hashes to the base object.
 */
using System;

namespace haxe.root._Array
{
	public sealed class ArrayIterator : global::haxe.lang.HxObject
	{
		public ArrayIterator(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public ArrayIterator(global::haxe.root.Array a) : 
				this(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::haxe.root._Array.ArrayIterator.__hx_ctor__Array_ArrayIterator(this, a);
		}
		
		
		public static  void __hx_ctor__Array_ArrayIterator(global::haxe.root._Array.ArrayIterator __hx_this, global::haxe.root.Array a)
		{
			__hx_this.arr = a;
			// Length is read once, so elements added to arr later are not reached by this
			// iterator.
			__hx_this.len = a.length;
			__hx_this.i = 0;
		}
		
		
		public  bool hasNext()
		{
			return this.i < this.len;
		}
		
		
		public  object next()
		{
			// Returns the element at the current i, then advances i by one; nothing here bounds i,
			// so callers check hasNext first.
			return this.arr.__get(this.i++);
		}
		
		
		public global::haxe.root.Array arr;
		
		public int len;
		
		public int i;
		
		/// <summary>
		/// Numeric setter: the cast truncates the double, so 2.9 stores 2 into len or i.
		/// </summary>
		public override  double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			switch (hash)
			{
				case 5393365:
				{
					this.len = ((int) (@value) );
					return @value;
				}
				
				
				case 105:
				{
					this.i = ((int) (@value) );
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, @value, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Untyped setter: len and i go through Runtime.toInt, arr takes a direct cast, and
		/// unmatched hashes go to the base object.
		/// </summary>
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			switch (hash)
			{
				case 4849249:
				{
					this.arr = ((global::haxe.root.Array) (@value) );
					return @value;
				}
				
				
				case 5393365:
				{
					this.len = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				case 105:
				{
					this.i = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 4849249:
				{
					return this.arr;
				}
				
				
				case 5393365:
				{
					return this.len;
				}
				
				
				case 105:
				{
					return this.i;
				}
				
				
				// Method hashes return a Closure bound to this instance, so the method can be
				// called later as a value.
				case 407283053:
				{
					return new global::haxe.lang.Closure(this, "hasNext", 407283053);
				}
				
				
				case 1224901875:
				{
					return new global::haxe.lang.Closure(this, "next", 1224901875);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 5393365:
				{
					return ((double) (this.len) );
				}
				
				
				case 105:
				{
					return ((double) (this.i) );
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1224901875:
				{
					return this.next();
				}
				
				
				case 407283053:
				{
					return this.hasNext();
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
		}
		
		
		/// <summary>
		/// Adds the three field names before the base class adds its own.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array baseArr)
		{
			baseArr.push("i");
			baseArr.push("len");
			baseArr.push("arr");
			{
				base.__hx_getFields(baseArr);
			}
		}
		
	}
}
