/*
 * Loading screen that tracks the scene with id 1: injecting the static model and game settings
 * triggers OnInAnimationStart, which looks up that scene and hides the enter button and error
 * popup. Update feeds the scene's loadProgress into SetProgress, and RefreshProgressUI copies
 * progress onto the slider. Unlock shows the popup with a message and reveals the enter button;
 * pressing it marks the loading screen as shown and enters the scene. OnOutAnimationFinish unloads
 * the kernel's initial scene.
 */
using TMPro;
using UnityEngine;
using Zenject;
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using UnityEngine.UI;
using zaltanix.inapp;
using Zaltanix.Idleandroid.Model;

namespace zaltanix.game.ui
{
  public class SplashScreen : LoadingScreen
  {
    public Slider progressBar;
    public Button enterButton;
    public GameObject popupError;
    public TextMeshProUGUI popupErrorText;
    public TextMeshProUGUI downloadingText;

    public GameObject UI;
    public CanvasGroup canvasGroup;

    [SerializeField]
    private TextMeshProUGUI _userIDLabel;

    [SerializeField]
    private TextMeshProUGUI _versionLabel;

    GameSettings _gameSettings;
    MarketGameStaticModel _staticModel;

    SceneModel _sceneModel;

    [Inject]
    void OnInject(MarketGameStaticModel staticModel, GameSettings gameSettings)
    {
      _staticModel = staticModel;
      _gameSettings = gameSettings;

      // Until this runs, _sceneModel is null and Update sets no progress.
      OnInAnimationStart();
    }

    public override void OnInAnimationStart()
    {
      base.OnInAnimationStart();

      _sceneModel = _kernel.settings.GetSceneById(1);

      enterButton.gameObject.SetActive(false);
      popupError.SetActive(false);
    }

    public void RefreshUserInfo()
    {
      _versionLabel.text = "v" + _gameSettings.APP_VERSION;
      _userIDLabel.text = _staticModel.LocalUserId;
    }

    public void OnOutAnimationFinish()
    {
      UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(_kernel.settings.GetSceneById(_kernel.settings.initialSceneId).sceneName);
    }

    public void OnEnterButtonClick()
    {
      _kernel.MarksLoadingScreenAsShown();
      _kernel.EnterScene(_sceneModel, this);
    }

    protected override void RefreshProgressUI()
    {
      progressBar.value = progress;
    }

    private void Update()
    {
      if (_sceneModel != null)
      {
        SetProgress(_sceneModel.loadProgress);
      }
    }

    public void Unlock(string text)
    {
      popupError.SetActive(true);
      popupErrorText.text = text;
      enterButton.gameObject.SetActive(true);
    }

    public void ShowError(string text)
    {
      popupError.SetActive(true);
      popupErrorText.text = text;
    }
  }
}
