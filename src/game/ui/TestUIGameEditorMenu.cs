/*
 * A debug menu for the game editor that demonstrates its IMGUI controls and can push a second
 * menu. It is a lazily created singleton. Enable resolves the kernel from the scene's container
 * when injection has not supplied one, and resets scroll and picker state. DrawEditor runs on
 * every GUI pass, and each control's returned value is written back to a field so the state
 * survives between passes.
 */
using UnityEngine;

using Zaltanix;
using Zaltanix.Frameworks.MVC;
using zaltanix.gameeditor;
using zaltanix.core;
using Zenject;
using zaltanix.game.ui;

namespace zaltanix.game.ui
{
	public class TestUIGameEditorMenu : IGameEditorMenu
	{
		private static TestUIGameEditorMenu _instance;
		/// <summary>
		/// The first access creates the instance, and later accesses return that same object.
		/// </summary>
		public static TestUIGameEditorMenu instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TestUIGameEditorMenu();
				}
				return _instance;
			}
			private set { _instance = value; }
		}

		[Inject]
		protected kernel.Kernel kernel;

		private bool _toggle;
		private int _intField;
		private float _floatField;
		private string _textField;
		private int _listPickerInt;
		private bool _listPickerIntOpen;
		private string _listPickerStr;
		private bool _listPickerStrOpen;

        private string[] _values = { "Value1", "Value2", "Value3" };

        //scroll
        private Vector2 _testScrollViewPos = new Vector2(0, 0);
        private bool _collapsibleOpen;


        public string name => "TestUI";
        public bool showInMenuBar => true;

        public void Enable()
        {
            // Falls back to the SceneContext container, so Enable needs a SceneContext in the
            // loaded scene.
            if (kernel == null)
            {
                var container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
				kernel = container.Resolve<kernel.Kernel>();
            }

            _testScrollViewPos = Vector2.zero;

            // The string picker starts on the first value. An already chosen value is kept across
            // later Enable calls.
            if (string.IsNullOrEmpty(_listPickerStr))
            {
                _listPickerStr = _values[0];
            }

            // Pickers and the collapsible section always reopen closed.
            _listPickerIntOpen = false;
            _listPickerStrOpen = false;
            _collapsibleOpen = false;
        }

        public void Disable()
        {
        }

        public void DrawEditor()
        {
            GUILayout.Box("Current SceneController");
            // Needs the kernel from Enable and a current scene, or this throws.
            GUILayout.Label(kernel.currentScene.sceneControllerName);
            GUILayout.Box("Test Settings");
            TestSettingsInfo();
        }

        public void DrawGizmos()
        {

        }

        void TestSettingsInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;
            //define scroll area
            _testScrollViewPos = GUILayout.BeginScrollView(_testScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight - 100f));
            //your menu here
            if (GUILayout.Button(TestUIGameEditorMenu2.instance.name))
            {
                // Pushes the second menu by its name, which is how that menu is reached, since it
                // stays out of the menu bar.
                GameEditor.instance.PushMenu(TestUIGameEditorMenu2.instance.name);
            }
            GUILayout.BeginVertical("box");
            _toggle = GameEditorUI.Toggle("Toggle", _toggle);
            GameEditorUI.SeparatorThin();

            _intField = GameEditorUI.IntField("IntField", _intField);
            GameEditorUI.SeparatorMedium();

            _floatField = GameEditorUI.FloatField("FloatField", _floatField);
            GameEditorUI.SeparatorWide();

            _textField = GameEditorUI.TextField("TextField", _textField);
            GUILayout.EndVertical();
            
            // EndCollapse runs whether the section is open or not, keeping the collapse calls
            // paired on every pass.
            _collapsibleOpen = GameEditorUI.StartCollapse("Collapsible", _collapsibleOpen);
            if (_collapsibleOpen)
            {
                // The same value list feeds both the index-based picker and the string-based
                // picker. Each keeps its own open flag, passed by ref.
                _listPickerInt = GameEditorUI.ListPicker("ListPickerInt", _listPickerInt, _values, ref _listPickerIntOpen);
                _listPickerStr = GameEditorUI.ListPicker("ListPickerStr", _listPickerStr, _values, ref _listPickerStrOpen);
            }
            GameEditorUI.EndCollapse();


            // Must pair with BeginScrollView in the same pass, or the IMGUI layout breaks.
            GUILayout.EndScrollView();
            //end scroll area
        }

    }
}
