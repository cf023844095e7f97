/*
 * Concrete LoadingScreen that adds nothing to its base behavior.
 */
using UnityEngine;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
  public class DefaultLoadingScreen : LoadingScreen
  {

  }
}
