using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PeltaVik.Tests")]
