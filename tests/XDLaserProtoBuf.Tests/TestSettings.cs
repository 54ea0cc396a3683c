using Xunit;

// The stand-in laser listens on fixed loopback ports: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
