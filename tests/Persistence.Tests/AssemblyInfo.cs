using Xunit;

// The vendor factory container and the session managers are process-wide; tests that set them must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
