using Xunit;

// The tests build Windows Forms controls; Mono's drawing libraries are not safe to use from
// several threads at once, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
