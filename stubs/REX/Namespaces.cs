// Stands in for REX (the Revit extensions framework): namespaces the add-in imports but takes nothing from.
// Each holds one placeholder so that the `using` directives resolve.
namespace Autodesk.REX.Framework { internal static class Placeholder { } }
namespace Autodesk.REX.Framework.GraphicsSystem { internal static class Placeholder { } }
namespace REX.Geometry { internal static class Placeholder { } }
namespace REX.Geometry.Topology { internal static class Placeholder { } }
namespace REX.Common { internal static class Placeholder { } }
namespace REX.Common.Versions { internal static class Placeholder { } }
namespace REX.Common.Geometry { internal static class Placeholder { } }
namespace REX.Common.Revit.Geometry { internal static class Placeholder { } }
namespace REX.ContentGeneratorLT { internal static class Placeholder { } }
// Other libraries that ship beside REX and that the add-in imports without calling: the two using-aliases need their type.
namespace axBaseDll { public class Area { } }
namespace axDrawingDLL { public class BaseReference { } }
namespace ErrorHandler { internal static class Placeholder { } }
namespace RevitExtenstionClassLibrary { internal static class Placeholder { } }
