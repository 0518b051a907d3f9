using Xunit;

// The settings (ContainerSettings.Instance and the others) are one per process, as in the programs: a main window open
// in one test saves every container store as another test adds and reads its own, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
