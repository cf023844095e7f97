// Stand-in for the haxe runtime's Array (haxe.root.Array), untyped as the project's haxe interfaces name it.
using System.Collections.Generic;

namespace haxe.root
{
    public class Array : haxe.lang.HxObject
    {
        private readonly List<object> _items = new List<object>();

        public int length
        {
            get { return _items.Count; }
        }

        public object __get(int index)
        {
            return index >= 0 && index < _items.Count ? _items[index] : null;
        }

        public int push(object item)
        {
            _items.Add(item);
            return _items.Count;
        }
    }
}
