/*
 * Locks input to generators of the chosen selection type through the tutorial system, then ends
 * the state at once.
 */
using Zaltanix.IdleMarket.Selection;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class LockInputToGenerator : TutorialAction
    {
        public SelectController.eType GeneratorType;

        public override void OnEnter()
        {
            TutorialSystem.LockInputToGeneratorType(GeneratorType);
            Finish();
        }
    }
}
