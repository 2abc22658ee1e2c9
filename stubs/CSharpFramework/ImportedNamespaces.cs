// Stand-in for the editor framework: namespaces the parts import (using) but of which no part calls a type yet.
namespace CSharpFramework.Visitors { internal static class NamespaceMarker { } }
namespace CSharpFramework.DockSite { internal static class NamespaceMarker { } }
namespace CSharpFramework.Objects { internal static class NamespaceMarker { } }
namespace CSharpFramework.Resources { internal static class NamespaceMarker { } }
namespace CSharpFramework.IO { internal static class NamespaceMarker { } }
namespace CSharpFramework.Sensors { internal static class NamespaceMarker { } }
namespace CSharpFramework.Layers { internal static class NamespaceMarker { } }
namespace CSharpFramework.Helper { internal static class NamespaceMarker { } }
namespace CSharpFramework.Configuration { internal static class NamespaceMarker { } }
namespace CSharpFramework.Props { internal static class NamespaceMarker { } }
namespace CSharpFramework.Reflection { internal static class NamespaceMarker { } }
namespace CSharpFramework.DialogEditors { internal static class NamespaceMarker { } }
namespace CSharpFramework.Menus { internal static class NamespaceMarker { } }
namespace CSharpFramework.Commands { internal static class NamespaceMarker { } }
namespace CSharpFramework.DockingViews { internal static class NamespaceMarker { } }
namespace CSharpFramework.DynamicProperties.Tasks { internal static class NamespaceMarker { } }
namespace CSharpFramework.TypeConverters { internal static class NamespaceMarker { } }
