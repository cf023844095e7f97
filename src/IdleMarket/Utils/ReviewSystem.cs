using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using System.Diagnostics;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class ReviewSystem
    {
        private const int AskCountMax = 3;

        private const string AskForReviewOnShopBuildKey = "REVIEW_ASK_ON_SHOP_BUILD";
        private const string ReviewTitleKey = "REVIEW_TITLE";
        private const string ReviewMessageKey = "REVIEW_DESCRIPTION";
        private const string AskCountKey = "REVIEW_ASK_COUNT";
        private const string HasReviewedKey = "REVIEW_HAS_REVIEWED";
        private const string GooglePlayAppURL = "market://details?id=YOUR_PACKAGE_NAME";

        protected MarketSystem MarketSystem { get; private set; }
        protected UISystem UISystem { get; private set; }
        protected IMessageBus MessageBus { get; private set; }
        protected Tutorial.TutorialSystem TutorialSystem { get; private set; }

        public bool HasToAskForReviewOnShopBuild
        {
            get
            {
                return PlayerPrefs.GetInt(AskForReviewOnShopBuildKey) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(AskForReviewOnShopBuildKey, value ? 1 : 0);
            }
        }

        public int AskCount
        {
            get
            {
                return PlayerPrefs.GetInt(AskCountKey);
            }
            private set
            {
                PlayerPrefs.SetInt(AskCountKey, value);
            }
        }

        public bool HasReviewed
        {
            get
            {
                return PlayerPrefs.GetInt(HasReviewedKey) == 1;
            }
            private set
            {
                PlayerPrefs.SetInt(HasReviewedKey, value ? 1 : 0);
            }
        }

        public ReviewSystem(MarketSystem marketSystem, UISystem uiSystem, IMessageBus messageBus, Tutorial.TutorialSystem tutorialSystem)
        {
            MarketSystem = marketSystem;
            UISystem = uiSystem;
            MessageBus = messageBus;
            TutorialSystem = tutorialSystem;

            MessageBus.Subscribe<ShopBuildEvent>(OnGeneratorLeveledUp);
        }

        public void AskForReview(System.Action onFinished = null)
        {
            if (AskCount >= AskCountMax)
            {
                UnityEngine.Debug.Log("#Review# Review has been asked too many times. Ignoring review request.");
                onFinished?.Invoke();
                return;
            }

            if (HasReviewed)
            {
                UnityEngine.Debug.Log("#Review# User has already reviewed the game. Ignoring review request.");
                onFinished?.Invoke();
                return;
            }

#if UNITY_ANDROID
            ++AskCount;
            AskForAndroidReview(onFinished);
#else
            onFinished?.Invoke();
#endif
        }

        private void OnGeneratorLeveledUp(IMessageBusEvent eventData)
        {
            if (!HasToAskForReviewOnShopBuild)
                return;

            if (TutorialSystem.IsAnyTutorialRunning)
                return;

            ShopBuildEvent shopBuildEvent = eventData as ShopBuildEvent;
            if (shopBuildEvent == null)
                return;

            GeneratorModel generatorModel = MarketSystem.FindModel(shopBuildEvent.Generator.GetId());
            if (generatorModel == null)
                return;

            if (generatorModel.level == 1)
            {
                OnShopBuilt(generatorModel);
            }
        }

        private void OnShopBuilt(GeneratorModel model)
        {
            AskForReview();
        }

        [Conditional("UNITY_ANDROID")]
        private void AskForAndroidReview(System.Action onFinished = null)
        {
            UISystem.Popups.ShowBinaryChoicePopup(ReviewTitleKey, ReviewMessageKey, () =>
                    {
                        HasReviewed = true;
                        Application.OpenURL(GooglePlayAppURL);
                        UISystem.Popups.HideCurrentPopup();
                        onFinished?.Invoke();
                    }, () =>
                    {
                        onFinished?.Invoke();
                    });
        }
    }
}
