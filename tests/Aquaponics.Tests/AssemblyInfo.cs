using Xunit;

// The engine stand-in and the transient registries are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
