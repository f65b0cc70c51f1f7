using Xunit;

// WinForms windows, the Mono registry and the settings databases are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
