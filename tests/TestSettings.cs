using Xunit;

// The stand-in devices listen on fixed loopback ports: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
