using Xunit;

// The engine stand-in is static (one player), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
