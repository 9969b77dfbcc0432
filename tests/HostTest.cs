using System;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine from nothing, and fails if the project's code threw on the way.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected HostTest()
    {
        Host.Reset();
    }

    public void Dispose()
    {
        Assert.Empty(Host.exceptions);
    }
}
