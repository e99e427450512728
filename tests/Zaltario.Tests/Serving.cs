using System;
using System.Collections.Generic;
using System.Threading;
using Zaltario.UBase;

namespace Zaltario.Tests
{
  /// <summary>
  /// Runs a server schema's Dispatch loop on a thread, as a service's main loop would, keeping
  /// the UpcallExceptions it lets out; disposing stops the loop and the schema.
  /// </summary>
  sealed class Serving : IDisposable
  {
    private readonly IDisposable schema;
    private readonly Action<int> dispatch;
    private readonly Thread thread;
    private volatile bool stop;
    public readonly List<UpcallException> Failures = new List<UpcallException>();

    public Serving(IDisposable schema, Action<int> dispatch)
    {
      this.schema = schema;
      this.dispatch = dispatch;
      thread = new Thread(Loop) { IsBackground = true };
      thread.Start();
    }

    private void Loop()
    {
      while (!stop)
        try { dispatch(10); }
        catch (UpcallException e) { lock (Failures) Failures.Add(e); }
    }

    public void Dispose()
    {
      stop = true;
      thread.Join();
      schema.Dispose();
    }

    /// <summary>
    /// Wait for what a one-way call or a commit brings about.
    /// </summary>
    public static void Eventually(Func<bool> condition)
    {
      DateTime until = DateTime.UtcNow.AddSeconds(10);
      while (!condition())
      {
        if (DateTime.UtcNow > until)
          throw new TimeoutException("condition not met");
        Thread.Sleep(5);
      }
    }
  }
}
