// Namespaces that files of this tree import but that hold none of the types they use (left from other
// versions of the code). Declared empty so that their using directives resolve.
namespace zaltanix.core.helpers { }
namespace zaltanix.corebase.builders { }
namespace zaltanix.corebase.resources { }
namespace zaltanix.coreserver.calls.inventories { }
namespace zaltanix.coreserver.inventory { }
namespace zaltanix.coreserver.plugins.gcm { }
namespace Zaltanix.coreserver { }
namespace Zaltanix.Core.Game.Exceptions { }
namespace Zaltanix.CallStack { }
namespace Zaltanix.Core.Game.Log { }
namespace Zaltanix.Extension { }
namespace Zaltanix.Core.Game.Builder { }
namespace zaltanix.utils { }
namespace zaltanix.util { }
namespace Zaltanix.Frameworks.UIManagement { }
