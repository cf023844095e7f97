/*
 * Builds the local push notifications from current market state. It always adds a general manager
 * one. It adds a video multiplier one while its end timestamp is ahead of server time, and a video
 * reward one while bonus time remains. Each notification uses the app name, localized title and
 * ticker texts, a tracking type and a duration.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using zaltanix.corebase;
using zaltanix.localpushnotification;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.Market;
using TimeSpan = System.TimeSpan;

namespace Zaltanix.IdleMarket.LocalNotification
{
	public class MarketLocalNotificationGenerator : LocalPushNotificationGenerator
	{
		private bool isDebug = false;


		[InjectAttribute] private GameSettings _gameSettings;
		[InjectAttribute] private ServerTimeController _serverTimeController;

		public override PendingNotification[] GenerateNotifications()
		{
			MarketSystem _market = FindObjectOfType<MarketSystem>();

			// Returns null, not an empty array, when the scene has no MarketSystem.
			if (_market == null) return null;


			List<PendingNotification> notifications = new List<PendingNotification>();

			int serverTimestamp = _serverTimeController.GetServerTimestamp();


			float currentManagerTime = _market.GeneralManagerTime;
			// Added without checking GeneralManagerTime, even when it is zero or negative.
			PendingNotification generalManagerNotification = CreateNotification("MANAGER", currentManagerTime, "MANAGER");
			notifications.Add(generalManagerNotification);



			MarketModel marketModel = _market.GetModel();

			if (marketModel != null)
			{
				// Time left is the end timestamp minus server time. For example, 1000 − 940 = 60.
				// A result of zero or less skips the notification.
				int videoPowerUpDuration = marketModel.finishVideoPowerUpTimestamp - serverTimestamp;
				if (videoPowerUpDuration > 0)
				{
					PendingNotification videoMultiplierPowerup = CreateNotification("VIDEO_MULTIPLIER", videoPowerUpDuration, "VIDEO_MULTIPLIER");
					notifications.Add(videoMultiplierPowerup);
				}

			}

			GameplaySystem gameplaySystem = FindObjectOfType<GameplaySystem>();

			if (gameplaySystem != null)
			{
				var videoRewardPowerUp = gameplaySystem.GetVideoBonusTimeLeft();

				if (videoRewardPowerUp > 0)
				{
					// The text key and the tracking type differ here: texts come from
					// "DAILY_REWARD", tracking uses "VIDEO_REWARD_BONUS".
					PendingNotification videoPowerUp = CreateNotification("DAILY_REWARD", videoRewardPowerUp, "VIDEO_REWARD_BONUS");
					notifications.Add(videoPowerUp);
				}
			}

			return notifications.ToArray();
		}

		private PendingNotification CreateNotification(string key, double duration, string trackingType)
		{
			
			string appName =  _gameSettings.APP_NAME;
			// Keys are built by suffix. "MANAGER" becomes "MANAGER_TITLE" and "MANAGER_TICKER",
			// looked up with "NATIVE" as the second argument.
			string title = Language.Get(key + "_TITLE", "NATIVE");
			string ticker = Language.Get(key + "_TICKER", "NATIVE");

			if (isDebug)
			{
				// The log treats duration as seconds. TimeSpan.Hours wraps at 24, so days are not
				// shown.
				TimeSpan t = TimeSpan.FromSeconds(duration);
				Debug.LogError("NOTIFICATION:  TITLE: " + appName + " SUBTITLE: " + title + " DURATION: " + t.Hours + " : " + t.Minutes + " : " + t.Seconds);
			}

			return new PendingNotification(appName, title, ticker, trackingType, duration);
		}
	}
}
