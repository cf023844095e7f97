/*
 * Adds an InApp tab to the in-game editor for testing purchases through three systems: native
 * store SKUs, in-app products and in-game products. A lazily created singleton holds the state;
 * Enable resolves the Kernel and the three purchase systems from the scene's Zenject container and
 * collapses every section, and Disable drops those references. DrawEditor draws a scroll view
 * sized from the GameEditor settings with three collapsible sections. Each section shows its
 * system's last purchase result and one button per product that starts a purchase and logs the
 * result. The InApps and InGames sections read their products from the kernel's game data.
 */
using zaltanix.corebase;
using zaltanix.gameeditor;
using zaltanix.inapp;
using zaltanix.kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
  public class InAppGameEditorMenu : IGameEditorMenu
  {
    static private InAppGameEditorMenu _instance;

    private Vector2 _inAppServerScrollViewPos = new Vector2(0.0f, 0.0f);
    private DiContainer _container;
    private Kernel _kernel;
    private INativeInAppSystem _nativeInAppSystem;
    private IInAppSystem _inAppSystem;
    private IInGameSystem _inGameSystem;
    private bool _skusCollapsibleOpen = false;
    private bool _inAppsCollapsibleOpen = false;
    private bool _inGamesCollapsibleOpen = false;

    private InAppStaticModel _currentInApp;
    private InGameStaticModel _currentInGame;

    static public InAppGameEditorMenu instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new InAppGameEditorMenu();
        }
        return _instance;
      }
      private set { _instance = value; }
    }

    public string name
    {
      get
      {
        return "InApp";
      }
    }

    public bool showInMenuBar
    {
      get { return true; }
    }

    public void Enable()
    {
      // Services are resolved only while _container is null, so repeated Enable calls reuse them
      // until Disable clears it.
      if (_container == null)
      {
        _container = GameObject.FindObjectOfType<SceneContext>().Container;
        _kernel = _container.Resolve<Kernel>();
        _nativeInAppSystem = _container.Resolve<INativeInAppSystem>();
        _inAppSystem = _container.Resolve<IInAppSystem>();
        _inGameSystem = _container.Resolve<IInGameSystem>();
      }
      _inAppServerScrollViewPos = Vector2.zero;
      // Every section starts collapsed each time the menu is enabled.
      _skusCollapsibleOpen = _inAppsCollapsibleOpen = _inGamesCollapsibleOpen = false;
    }

    public void Disable()
    {
      _container = null;
      _kernel = null;
      _nativeInAppSystem = null;
      _inAppSystem = null;
      _inGameSystem = null;
    }

    public void DrawEditor()
    {
      GameEditorSettings settings = GameEditor.instance.settings;

      // BeginScrollView returns the updated position; storing it keeps the scroll offset between
      // repaints.
      _inAppServerScrollViewPos = GUILayout.BeginScrollView(
          _inAppServerScrollViewPos,
          GUILayout.Width(settings.menuWidth),
          GUILayout.Height(settings.menuHeight));

      // StartCollapse returns the open state, which is stored back so it persists; each
      // StartCollapse is paired with EndCollapse whether or not the section content was drawn.
      _skusCollapsibleOpen = GameEditorUI.StartCollapse("Skus", _skusCollapsibleOpen);
      if (_skusCollapsibleOpen)
      {
        SkusInfo();
      }
      GameEditorUI.EndCollapse();

      _inAppsCollapsibleOpen = GameEditorUI.StartCollapse("InApps", _inAppsCollapsibleOpen);
      if (_inAppsCollapsibleOpen)
      {
        InAppsInfo();
      }
      GameEditorUI.EndCollapse();

      _inGamesCollapsibleOpen = GameEditorUI.StartCollapse("InGames", _inGamesCollapsibleOpen);
      if (_inGamesCollapsibleOpen)
      {
        InGamesInfo();
      }
      GameEditorUI.EndCollapse();

      GUILayout.EndScrollView();
    }

    public void DrawGizmos()
    {
    }

    private void SkusInfo()
    {
      var lastResult = _nativeInAppSystem.lastPurchaseResult;
      // Only the four listed results print a label; any other value draws nothing.
      switch(lastResult)
      {
        case PURCHASE_RESULT.CANCELED:
          GUILayout.Label("Native InApp canceled");
          break;
        case PURCHASE_RESULT.ERROR:
          GUILayout.Label("Native InApp error");
          break;
        case PURCHASE_RESULT.IN_PROCESS:
          GUILayout.Label("Native InApp in process");
          break;
        case PURCHASE_RESULT.SUCCESS:
          GUILayout.Label("Native InApp success");
          break;
      }

      var inAppSettings = _nativeInAppSystem.settings;
      // One button per native SKU; pressing it starts a purchase whose result is only logged,
      // while the label above shows lastPurchaseResult.
      foreach (var sku in _nativeInAppSystem.Skus)
      {
        if (GUILayout.Button(sku))
        {
          _nativeInAppSystem.Purchase(sku, (result) =>
          {
            Debug.Log("native inapp result: " + result);
          });
        }
      }
    }

    private void InAppsInfo()
    {
      var lastResult = _inAppSystem.LastPurchaseResult;
      switch(lastResult)
      {
        case PURCHASE_RESULT.CANCELED:
          GUILayout.Label("InApp canceled");
          break;
        case PURCHASE_RESULT.ERROR:
          GUILayout.Label("InApp error");
          break;
        case PURCHASE_RESULT.IN_PROCESS:
          GUILayout.Label("InApp in process");
          break;
        case PURCHASE_RESULT.SUCCESS:
          GUILayout.Label("InApp success");
          break;
      }
      var gameData = _kernel.gameData;
      foreach (var id in gameData.InApps)
      {
        var inApp = gameData.GetInApp(id);
        // The button text is the code followed by the id in parentheses, so code X with id 5 reads
        // X(5).
        if (GUILayout.Button(inApp.code + "(" + inApp.id + ")"))
        {
          // The pressed product is kept in _currentInApp and purchased with the STANDARD argument;
          // the callback only writes the result to the log.
          _currentInApp = inApp;
          _inAppSystem.Purchase(_currentInApp, "STANDARD", (PURCHASE_RESULT result) =>
          {
            Debug.Log("inapp result: " + result);
          });
        }
      }
    }

    private void InGamesInfo()
    {
      var lastResult = _inGameSystem.LastPurchaseResult;
      switch(lastResult)
      {
        case PURCHASE_RESULT.CANCELED:
          GUILayout.Label("InGame canceled");
          break;
        case PURCHASE_RESULT.ERROR:
          GUILayout.Label("InGame error");
          break;
        case PURCHASE_RESULT.IN_PROCESS:
          GUILayout.Label("InGame in process");
          break;
        case PURCHASE_RESULT.SUCCESS:
          GUILayout.Label("InGame success");
          break;
      }
      var gameData = _kernel.gameData;
      foreach (var id in gameData.InGames)
      {
        var inGame = gameData.GetInGame(id);
        if (GUILayout.Button(inGame.code + "(" + inGame.id + ")"))
        {
          // Same flow as the InApps section, but the pressed product goes to _currentInGame and is
          // purchased with the Editor argument.
          _currentInGame = inGame;
          _inGameSystem.Purchase(_currentInGame, "Editor", (result) =>
          {
            Debug.Log("ingame result: " + result);
          });
        }
      }
    }
  }
}
