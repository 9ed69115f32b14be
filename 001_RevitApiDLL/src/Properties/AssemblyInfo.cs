using System.Runtime.CompilerServices;

// The tests reach the internal helpers (MathUtils …) they check.
[assembly: InternalsVisibleTo("RevitApiDLL.Tests")]
