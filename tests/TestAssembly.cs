using Xunit;

// The app keeps process-wide state (the TinyIoC container, the static web client, DataConfig and the
// caches keyed by it, the stand-in host), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
