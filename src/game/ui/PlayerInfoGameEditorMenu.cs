/*
 * Adds a Player tab to the in-game editor for switching the local user and inspecting resources. A
 * lazily created singleton resolves its services from the scene's Zenject container on the first
 * Enable after creation or after Disable. Each Enable resets the scroll position and copies the
 * stored local user id into an editable field. The Register and Relogin buttons set LocalUserId on
 * the static model, empty or the edited value, and then publish a SyncErrorEvent on the global
 * message bus. Below them the player id and a collapsible list of resource amounts are shown.
 */
using UnityEngine;
using Zenject;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.engine;
using zaltanix.corebase;
using zaltanix.gameeditor;
using Zaltanix.Game;
using Zaltanix.IdleMarket.Model;
using zaltanix.corebase.user;
using Zaltanix.Kernel;
using Zaltanix.Messaging;

namespace zaltanix.game.ui
{
  public class PlayerInfoGameEditorMenu : IGameEditorMenu
  {
    static private PlayerInfoGameEditorMenu _instance;

    Vector2 _coreServerScrollViewPos = new Vector2(0.0f, 0.0f);
    private DiContainer _container;
    private IWebCallEngine _webEngine;
    private ICallUserController _callUserController;
    private UserModel _player;
    private MarketGameStaticModel gameStaticModel;
    private UserController _userController;
    private UserView _userView;
    private IMessageBusGlobalSubscriber _messageBus;

    private string _newLocalUserId = "";
    private bool _collapsibleOpen = false;

    static public PlayerInfoGameEditorMenu instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new PlayerInfoGameEditorMenu();
        }
        return _instance;
      }
      private set { _instance = value; }
    }

    public string name
    {
      get
      {
        return "Player";
      }
    }

    public bool showInMenuBar
    {
      get { return true; }
    }

    public void Enable()
    {
      _coreServerScrollViewPos = Vector2.zero;

      // Resolution happens only while _container is null; Disable clears it, so the next Enable
      // resolves everything again.
      if (_container == null)
      {
        _container = GameObject.FindObjectOfType<SceneContext>().Container;
        _webEngine = _container.Resolve<IWebCallEngine>();
        _callUserController = _container.Resolve<ICallUserController>();
        gameStaticModel = _container.Resolve<MarketGameStaticModel>();
        _userController = _container.Resolve<UserController>();
        _userView = _container.Resolve<UserView>("localUserView");
        _messageBus = _container.Resolve<IMessageBusGlobalSubscriber>();
        _player = _container.Resolve<UserModel>("localplayer");
      }

      // The editable id is reset from the model on every Enable, discarding any text typed
      // earlier.
      _newLocalUserId = gameStaticModel.LocalUserId;
    }

    public void Disable()
    {
      _container = null;
      _webEngine = null;
      _callUserController = null;
    }

    public void DrawEditor()
    {
      CoreServerInfo();
    }

    public void DrawGizmos()
    {
    }

    private void CoreServerInfo()
    {
      GameEditorSettings settings = GameEditor.instance.settings;

      _coreServerScrollViewPos = GUILayout.BeginScrollView(
          _coreServerScrollViewPos,
          GUILayout.Width(settings.menuWidth),
          GUILayout.Height(settings.menuHeight));

      PlayerInfo();

      GUILayout.EndScrollView();
    }

    private void PlayerInfo()
    {
      GUILayout.BeginHorizontal();
      if (GUILayout.Button("Register"))
      {
        // The id is written before the event is published, so a handler that reads LocalUserId
        // gets the new value.
        gameStaticModel.LocalUserId = "";
        _messageBus.Notify<SyncErrorEvent>();
      }

      if (GUILayout.Button("Relogin"))
      {
        gameStaticModel.LocalUserId = _newLocalUserId;
        _messageBus.Notify<SyncErrorEvent>();
      }

      GUILayout.EndHorizontal();

      // TextField returns the edited text, which is stored back so typing persists across
      // repaints; Relogin uses this value.
      _newLocalUserId = GameEditorUI.TextField("LocalUserId", _newLocalUserId);

      GUILayout.Label("ID: " + _player.id_user);

      _collapsibleOpen = GameEditorUI.StartCollapse("Resources", _collapsibleOpen);
      if (_collapsibleOpen)
      {
        // Lists each resource key of the static model with the user's current amount.
        foreach (var resourceId in gameStaticModel.resources.Keys)
        {
          GUILayout.Label(resourceId + " " + _userController.GetResourceAmount(resourceId));
        }
      }
      GameEditorUI.EndCollapse();
    }
  }
}
