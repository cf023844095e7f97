/*
 * Registers each tutorial controller set on this installer with the Zenject container, keyed by
 * its progressId, so injection points can ask for one specific tutorial by id.
 */
using Zenject;

namespace zaltanix.tutorial
{
    public class DITutorialControllersInstaller : MonoInstaller
    {
        public TutorialController[] tutorials;

        public override void InstallBindings()
        {
            for(var i = 0; i < tutorials.Length; i++)
            {
                TutorialController tutorial = tutorials[i];
                
                var tutorialId = tutorial.progressId;
                Container.Bind<TutorialController>().WithId(tutorialId).FromInstance(tutorial);
            }
        }
    }
}
