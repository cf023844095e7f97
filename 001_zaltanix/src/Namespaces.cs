// Namespaces that files of this tree import but that hold none of the types they use (left from other
// versions of the code). Declared empty so that their using directives resolve.
namespace Zaltanix.IdleMarket.Audio { }
namespace Zaltanix.IdleMarket.Config { }
namespace Zaltanix.IdleMarket.ElevatorVisitors { }
namespace Zaltanix.IdleMarket.Genders { }
namespace Zaltanix.IdleMarket.Localization { }
namespace Zaltanix.IdleMarket.Model.Dto { }
namespace Zaltanix.IdleMarket.ScriptableObjects { }
namespace Zaltanix.IdleMarket.Service { }
namespace Zaltanix.IdleMarket.UI.Views { }
namespace Zaltanix.Core.Game.World.Interaction { }
namespace zaltanix.achievements { }
namespace zaltanix.macrotech.events.custom { }
namespace esUnity.engine.utils.unity { }
namespace Zaltanix.Core.Game.Base.Quests { }
namespace Zaltanix.Core.Game.Loader { }
namespace Zaltanix.Frameworks.RestApi { }
namespace Zaltanix.Core.Game.Base.Rewards { }
namespace Zaltanix.Core.Game.Base.Model.Quests.Inputs { }
namespace Zaltanix.Frameworks.Services { }
namespace Zaltanix.UI.Core { }
namespace Zaltanix.UI.Core.Presentation { }
namespace Zaltanix.ZaltanixLog { }
namespace Zaltanix.IdleMarket.GameLogic.Vehicles.Moves { }
namespace Zaltanix.IdleMarket.PremiumSeals { }
namespace Zaltanix.IdleMarket.Utils.Managers { }
namespace zaltanix.frameworks.advertisement { }
