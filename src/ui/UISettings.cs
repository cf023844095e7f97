/*
 * Asset holding the menu list and the history-stack switch that MenuController reads;
 * GetMenuByName returns the first menu whose menuName matches, or null when none does.
 */
using UnityEngine;

namespace zaltanix.ui
{
    [CreateAssetMenu(fileName = "UISettings", menuName = "Zaltanix/UI Settings")]
    public class UISettings : ScriptableObject
    {
        public MenuModel[] menus;
        public bool isLastMainMenuStackEnabled;

        public MenuModel GetMenuByName (string menuName)
        {
            for (int i = 0, iLen = menus.Length; i < iLen; ++i)
            {
                MenuModel menuInfo = menus [i];
                if (menuInfo.menuName == menuName)
                {
                    return menuInfo;
                }
            }

            return null;
        }
    }
}
