using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zaltanix.IdleMarket
{
    /// <summary>
    /// This class is responsible for starting the game of the Idle Market.
    /// Has the function of starting all the game systems to make the player able to play
    /// </summary>
    public class TaskStartGame : Task
    {
        [Inject]
        private GameplaySystem _gameplaySystem;
        
        [Inject] 
        private zaltanix.kernel.Kernel _kernel;
        
        protected override void DoStart()
        {
            Scene newScene = SceneManager.GetSceneByName("Market - Game");
            SceneManager.SetActiveScene(newScene);
            
            _gameplaySystem.Init(OnCompleteGameplaySystemInit);
        }

        private void OnCompleteGameplaySystemInit()
        {
            Complete();
        }
    }
}
