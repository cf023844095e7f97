/*
 * A startup task that credits money earned while the player was away, optionally through a
 * welcome-back menu. It reads the market's saved timestamp and the server time, simulates
 * production between them, and stores the result as pending money. It then either shows the menu
 * or adds the money directly. Every path fades out the splash screen and completes the task, the
 * menu path only when the menu's callbacks fire.
 */
using System;
using DG.Tweening;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.game.ui;
using zaltanix.kernel;
using Zenject;

namespace zaltanix.idlechoco
{
	public class TaskShowWelcomeBackMenu : taskmanager.Task
	{
		/// <summary>
		/// Minimum time away before the menu appears, in server-timestamp units, which the
		/// forced-time conversion treats as seconds.
		/// </summary>
		private const int MIN_TIME = 120;

		[Inject]
		protected TutorialSystem TutorialSystem { get; private set; }

		[Inject]
		private GameplaySystem _gameplaySystem;

		[Inject]
		private UISystem _uiSystem;

		[Inject]
		private ServerTimeController _serverTimeController;

        [Inject(Id="localplayer")]
        private UserModel _userModel;

		[Inject]
		private KernelSettings _kernelSettings;

		[Inject]
		private MarketSystem _marketSystem;

		[Inject]
		private AssertionSystem _assertionSystem;

        protected override void DoStart()
        {
            MarketModel marketModel = _gameplaySystem.GetMarketModel();
            int timestamp = marketModel.timestamp;
			int now = _serverTimeController.GetServerTimestamp();
			// The balance is captured before anything is credited, so the menu can show the amount
			// before and after.
			double oldMoney = _gameplaySystem.GetMarketModel().money;
			bool firstTimeInGame = timestamp < 0;

			bool notInTutorial = !(TutorialSystem.ShouldStartAnyTutorial() || TutorialSystem.IsAnyTutorialRunning);

            // A negative timestamp marks a first session, which has nothing to credit. A tutorial
            // that should start or is running also skips the menu. In both cases pending money is
            // left untouched.
            if (firstTimeInGame || !notInTutorial)
			{
				FinishWithoutShowingMenu();
                return;
			}

			if (!firstTimeInGame)
			{				
				if (_kernelSettings.forceTimeElapsed > 0)
				{
					// Debug override in hours. For example, a value of 2 becomes 7200 and moves
					// the saved timestamp two hours before now.
					int newTime = _kernelSettings.forceTimeElapsed * 60 * 60;
					marketModel.timestamp = _serverTimeController.GetServerTimestamp() - newTime;
					timestamp = marketModel.timestamp;
				}

				try
				{
					marketModel.moneyPending = _marketSystem.SimulateMarketProduction(timestamp, now);
				}
				catch(Exception e)
				{
					// Comparing 0 with 1 always fails, so this only logs the exception.
					// moneyPending keeps whatever value it had before.
					_assertionSystem.IsEqual(0, 1, $"Failed SimulateMarketProduction {e}", EErrorMode.EElog);
				}
				double moneyEarned = marketModel.moneyPending;
				int timeElapsed = now - timestamp;
				// For example, 100 units away credits silently, while 150 units away with positive
				// earnings shows the menu.
				bool timeElapsedIsBigEnough = timeElapsed >= MIN_TIME;
				bool earnedAnyMoney = moneyEarned > 0;
				bool shouldAndCanShowMenu = timeElapsedIsBigEnough && earnedAnyMoney && notInTutorial;
				if (shouldAndCanShowMenu)
				{
					ShowMenuAndFinishWhenClosed(oldMoney, moneyEarned, timeElapsed);
				}
				else
				{
					AddPendingMoneyAndFinish(moneyEarned);
				}
			}
        }

        private void AddPendingMoneyAndFinish(double moneyEarned)
		{
			Debug.Log("#UI# Welcome back menu can't be shown or there is no need to show it. Adding money in the background.");
			// Moves pending money into the balance and zeroes it, so it cannot be credited twice.
			_gameplaySystem.GetMarketModel().money += moneyEarned;
			_gameplaySystem.GetMarketModel().moneyPending = 0;
			DisableSplashScreen();
            Complete();
        }

        private void ShowMenuAndFinishWhenClosed(double oldMoney, double moneyEarned, int timeElapsed)
		{
			Debug.Log("#UI# Welcome back menu should and can be shown. Showing and waiting it to close.");
			// The first callback fades the splash screen and the second completes the task.
			// Crediting the money is left to the menu.
			_uiSystem.ShowWelcomeBackMenu(
											oldMoney,
											timeElapsed,
											moneyEarned,
											() => { DisableSplashScreen(); },
											() => { Complete(); }
										);
		}

        private void FinishWithoutShowingMenu()
		{
			Debug.Log("#UI# Welcome back menu shouldn't be shown. Not showing it.");
			DisableSplashScreen();
			Complete();
		}		

		private void DisableSplashScreen()
        {
			var splashScreen = UnityEngine.Object.FindObjectOfType<SplashScreen>();
			if (splashScreen != null)
			{
				// The splash fades over one second, then the scene at build index 0 is unloaded.
				// If there is no splash, nothing happens.
				splashScreen.canvasGroup.DOFade(0, 1).OnComplete(() => SceneManager.UnloadSceneAsync(0));
			}
        }
    }
}
