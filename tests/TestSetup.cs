using Xunit;

// The stand-in engine's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
