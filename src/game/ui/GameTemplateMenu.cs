/*
 * MonoBehaviour whose OnGUI hook is empty, so it draws nothing.
 */
using UnityEngine;

namespace zaltanix.game.ui
{
  public class GameTemplateMenu : MonoBehaviour
  {
    #region Methods
    private void OnGUI()
    {
    }
    #endregion
  }
}
