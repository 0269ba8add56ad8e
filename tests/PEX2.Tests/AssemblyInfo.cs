using Xunit;

// Windows Forms and the shared Settings instance allow one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
