// Stand-in for the UNET middleware: transactions. A write transaction stages changes and applies
// them only on Commit; reads go through cursors, which see committed rows only.
using System.Collections.Generic;
using UNET.Services;

namespace UNET.TES
{
  /// <summary>
  /// Takes no lock: each cursor reads one whole commit's rows, and the holder may still call
  /// remote operations.
  /// </summary>
  public class ReadTransaction : BaseDisposable
  {
    public ReadTransaction(Schema schema) { }
  }

  public class WriteTransaction : BaseDisposable
  {
    private readonly Schema schema;
    internal readonly List<Change> changes = new List<Change>();

    public WriteTransaction(Schema schema) { this.schema = schema; }

    /// <summary>
    /// Apply the staged changes at once; throws, applying nothing, when a constraint would break.
    /// </summary>
    public void Commit()
    {
      var staged = new List<Change>(changes);
      changes.Clear();
      schema.Apply(staged, true);
    }

    public void Rollback() { changes.Clear(); }

    /// <summary>
    /// Disposing without Commit discards the staged changes.
    /// </summary>
    protected override void DisposeManaged() { changes.Clear(); }
  }
}
