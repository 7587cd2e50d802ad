using Xunit;

// One POS host at a time: each test class starts its own, and two under load make the POS's own
// sync slower than the tests wait.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
