/*
 * A condition that answers whether a tutorial may be enabled.
 */
namespace zaltanix.tutorial{
	public interface ITutorialCondition{
		bool CanEnableTutorial();
	}
}
