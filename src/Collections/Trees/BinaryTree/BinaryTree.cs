/*
 * Keeps unique items in an unbalanced binary search tree ordered by CompareTo, with smaller keys
 * to the left and larger keys to the right. Each public call begins at root and calls a helper
 * that returns the new subtree root, and the caller stores that result back, so no parent links
 * are needed. NodeCount changes only on the insert and remove paths. An equal key throws
 * DuplicateItemException, and removing an absent key throws ItemNotFoundException.
 */
namespace Zaltanix.Collections.Trees.BinaryTree {
	using System;

	class DuplicateItemException : Exception {
		public DuplicateItemException(string message) : base(message) {}
	}

	class ItemNotFoundException : Exception {
		public ItemNotFoundException(string message) : base(message) {}
	}

	public class BinaryTree<T> where T : IComparable, IEquatable<T>
	{
		private BinaryNode<T> root;

		public BinaryTree() { root = null; }

		// Helper assessor to hide decision making of how to find data item.
		private T ElementAt(BinaryNode<T> node) { 
			// A null node becomes default(T), so FindMin, FindMax and Find on an empty tree or a
			// missing key give null or zero, the same as a stored default.
			return (node == null) ? default(T) : node.data; 
		}

		public bool IsEmpty { get { return (root == null); } }

		public int NodeCount { get; private set; }

		public void Insert(T data) { root = Insert(data, root); }

		// recursive helper function to insert node data.
		protected BinaryNode<T> Insert(T data, BinaryNode<T> node)
		{
			if (node == null) {
				NodeCount++;
				node = new BinaryNode<T>(data); 
			} else if (data.CompareTo(node.data) < 0) {
				node.left = Insert(data, node.left);       
			} else if (data.CompareTo(node.data) > 0) {
				node.right = Insert(data, node.right); 
			} else {
				throw new DuplicateItemException("Duplicated item " + data.ToString());
			}
			return node;
		}

		public void Remove(T data) { root = Remove(data, root); }

		protected BinaryNode<T> Remove(T data, BinaryNode<T> node)
		{
			if (node == null) {
				throw new ItemNotFoundException("Not found" + data.ToString());
			} else if (data.CompareTo(node.data) < 0) {
				node.left = Remove(data, node.left); 
			} else if (data.CompareTo(node.data) > 0) {
				node.right = Remove(data, node.right); 
			} else if (node.left != null && node.right != null) { // data node is found here.
				NodeCount--;
				node.data = FindMin(node.right).data;
				node.right = RemoveMin(node.right);
			} else {
				NodeCount--;
				node = (node.left != null) ? node.left : node.right; //can be also null.
			}
			return node;
		}

		public T FindMin() { return ElementAt(FindMin(root)); }

		protected BinaryNode<T> FindMin(BinaryNode<T> node) {
			if (node != null) { for (; node.left != null; node = node.left); }
			return node;
		}

		/// <summary>
		/// On an empty tree this throws before the count changes.
		/// </summary>
		public void RemoveMin() { root = RemoveMin(root); NodeCount--; } 

		protected BinaryNode<T> RemoveMin(BinaryNode<T> node) {
			if (node == null) { 
				throw new ItemNotFoundException("Item Not found");
			} else if (node.left != null) {
				node.left = RemoveMin(node.left); 
				return node;
			} else {
				return node.right; 
			}
		}

		public T FindMax() { return ElementAt(FindMax(root));  }

		protected BinaryNode<T> FindMax(BinaryNode<T> node) {
			if (node != null) { for (; node.right != null; node = node.right); }
			return node;
		}

		public T Find(T data) { return ElementAt(Find(data, root)); }

		private BinaryNode<T> Find(T data, BinaryNode<T> node)
		{
			while (node != null)
			{
				if (data.CompareTo(node.data) < 0) { node = node.left;	} 
				else if (data.CompareTo(node.data) > 0) { node = node.right; }
				else { return node; }
			}
			return null;
		}

		public void Clear() { NodeCount = 0; root = null; }
		public int Count() { return NodeCount; }
		
		/// <summary>
		/// BinaryNode of template Type T1 is a part of BinaryTree or SearchTree template class.
		/// </summary>
		public class BinaryNode<T1>
		{
			internal BinaryNode<T1> left;
			internal BinaryNode<T1> right;
			internal T1 data;

			internal BinaryNode(T1 data) { this.data = data; }
		}
	}
}
