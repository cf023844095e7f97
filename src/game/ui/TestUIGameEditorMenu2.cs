/*
 * A second debug menu for the game editor that is hidden from the menu bar and reached from the
 * first menu's button. It draws one text field and a back button inside a scroll area.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Frameworks.MVC;
using zaltanix.gameeditor;
using zaltanix.core;

namespace zaltanix.game.ui
{
	public class TestUIGameEditorMenu2 : IGameEditorMenu
	{
		private static TestUIGameEditorMenu2 _instance;
		/// <summary>
		/// The first access creates the menu lazily, and every later access returns the same
		/// object.
		/// </summary>
		public static TestUIGameEditorMenu2 instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TestUIGameEditorMenu2();
				}
				return _instance;
			}
			private set { _instance = value; }
		}

        private string _textField;

        //scroll
        private Vector2 _testScrollViewPos = new Vector2(0, 0);


        public string name => "TestUI2";
        /// <summary>
        /// The menu is kept out of the bar, so it can only be reached by a push.
        /// </summary>
        public bool showInMenuBar => false;

        public void Enable()
        {
            // Reopening always scrolls back to the top. The text field keeps its value.
            _testScrollViewPos = Vector2.zero;
        }

        public void Disable()
        {
        }

        public void DrawEditor()
        {
            GUILayout.Box("Test Settings 2");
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
            _textField = GameEditorUI.TextField("IntField", _textField);

            GameEditorUI.BackButton();

            // Must pair with BeginScrollView in the same GUI pass.
            GUILayout.EndScrollView();
            //end scroll area
        }

    }
}
