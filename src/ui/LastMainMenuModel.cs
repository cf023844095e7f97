/*
 * Plain data pairing a BasicMenu with an untyped model object.
 */
namespace zaltanix.ui
{
	public class LastMainMenuModel
	{
		public BasicMenu menu;
		public object model;
	}
}
