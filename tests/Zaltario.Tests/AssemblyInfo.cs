using Xunit;

// Settings are process environment variables and services share one in-process registry, so
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
