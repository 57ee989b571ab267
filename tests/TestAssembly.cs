using Xunit;

// The app keeps process-wide state (the TinyIoC container, the static web client, DataConfig, the
// stand-in host), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
