using System.Collections.Generic;

namespace Zaltario.UBase
{
  /// <summary>
  /// The rows of a table in index order; RowId is the id of the row the enumeration is at, which
  /// the tables' Update and Delete take.
  /// </summary>
  public interface ICursor<T> : IEnumerable<T>
  {
    ulong RowId { get; }
  }
}
