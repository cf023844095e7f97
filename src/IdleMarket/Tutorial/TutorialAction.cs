/*
 * Base for tutorial FSM actions. Zenject method injection supplies the shared TutorialSystem,
 * which must happen before any subclass's OnEnter uses it.
 */
using HutongGames.PlayMaker;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
    [ActionCategory("Zaltanix/Tutorial")]
    public abstract class TutorialAction : FsmStateAction
    {
        protected TutorialSystem TutorialSystem { get; private set; }

        [Inject]
        public void InjectDependencies(TutorialSystem tutorialSystem)
        {
            TutorialSystem = tutorialSystem;
        }
    }
}
