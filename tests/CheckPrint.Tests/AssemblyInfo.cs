using Xunit;

// The tests open Windows Forms windows; Mono's drawing libraries are not safe to use from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
