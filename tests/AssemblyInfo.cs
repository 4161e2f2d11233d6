using Xunit;

// The driver's board list and events are static: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
