using System.Reflection;
using Xunit;

// DALs, the service locator and DaldeZaLogManager are process-wide; tests that set them must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tests use this assembly as the POS installer file: its Win32 version resource carries these versions.
[assembly: AssemblyVersion("3.4.5.0")]
[assembly: AssemblyFileVersion("3.4.5.0")]
[assembly: AssemblyInformationalVersion("3.4.5")]
