namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// True for a null reference and for an engine object that was destroyed. It compares by
		/// reference, so it is safe inside an overloaded == operator.
		/// </summary>
		public static bool IsNull(this object target)
		{
			if (ReferenceEquals(target, null))
			{
				return true;
			}
			UnityEngine.Object engineObject = target as UnityEngine.Object;
			return !ReferenceEquals(engineObject, null) && engineObject == null;
		}
	}
}
