// Namespaces of the maker's framework that scripts import but take no type from.
namespace TelraRen { }
namespace rympow.bigos.audio { }
namespace rympow.bigos.localization { }
namespace rympow.bigos.narrative { }
namespace valvotor.bigos.localization { }
namespace BigOS.UI { }
namespace BigOS.UiAnimations { }
namespace BigOS.UIAnimations { }
namespace BigOS.Utils { }
