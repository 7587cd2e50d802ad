using Xunit;

// DaldeZaLogManager is process-wide; tests that set it must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
