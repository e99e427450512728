// Stand-in for the UNET middleware: the disposal base of its clients, servers and transactions.
using System;

namespace UNET.Services
{
  public class BaseDisposable : IDisposable
  {
    private bool disposed;

    /// <summary>
    /// Runs DisposeManaged once; later calls do nothing.
    /// </summary>
    public void Dispose()
    {
      if (disposed)
        return;
      disposed = true;
      DisposeManaged();
      GC.SuppressFinalize(this);
    }

    protected virtual void DisposeManaged() { }
  }
}
