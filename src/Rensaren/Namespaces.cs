// Namespaces the scripts name in using lines only; nothing of theirs is used.
namespace Rensaren.VirtualCamera {}
namespace Rensaren.Toast {}
namespace Rensaren.Ntsp {}
namespace Rensaren.Localization {}
namespace Rensaren.ExpandEnumerator {}
namespace Network {}
namespace Monster {}
namespace GameEvent {}
namespace GameDefine {}
namespace Elements {}
