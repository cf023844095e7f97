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

		private bool _test1;
		private int _test2;
		private float _test3;
		private string _test4;
		private int _test5;
		private bool _test5Open;
		private string _test6;
		private bool _test6Open;

        private string[] _values = { "Value1", "Value2", "Value3" };

        //scroll
        private Vector2 _testScrollViewPos = new Vector2(0, 0);
        private bool _collapsibleOpen;


        public string name => "TestUI";
        public bool showInMenuBar => true;

        public void Enable()
        {
            if (kernel == null)
            {
                var container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
				kernel = container.Resolve<kernel.Kernel>();
            }

            _testScrollViewPos = Vector2.zero;

            if (string.IsNullOrEmpty(_test6))
            {
                _test6 = _values[0];
            }

            _test5Open = false;
            _test6Open = false;
            _collapsibleOpen = false;
        }

        public void Disable()
        {
        }

        public void DrawEditor()
        {
            GUILayout.Box("Current SceneController");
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
                GameEditor.instance.PushMenu(TestUIGameEditorMenu2.instance.name);
            }
            GUILayout.BeginVertical("box");
            _test1 = GameEditorUI.Toggle("Toggle", _test1);
            GameEditorUI.SeparatorThin();

            _test2 = GameEditorUI.IntField("IntField", _test2);
            GameEditorUI.SeparatorMedium();

            _test3 = GameEditorUI.FloatField("FloatField", _test3);
            GameEditorUI.SeparatorWide();

            _test4 = GameEditorUI.TextField("TextField", _test4);
            GUILayout.EndVertical();
            
            _collapsibleOpen = GameEditorUI.StartCollapse("Collapsible", _collapsibleOpen);
            if (_collapsibleOpen)
            {
                _test5 = GameEditorUI.ListPicker("ListPickerInt", _test5, _values, ref _test5Open);
                _test6 = GameEditorUI.ListPicker("ListPickerStr", _test6, _values, ref _test6Open);
            }
            GameEditorUI.EndCollapse();


            GUILayout.EndScrollView();
            //end scroll area
        }

    }
}
