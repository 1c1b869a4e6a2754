using Xunit;

// The engine stand-in keeps one game at a time: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
