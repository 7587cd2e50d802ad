using Xunit;

// DaldeZaLogManager and SystemTime are process-wide; tests that set them must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
