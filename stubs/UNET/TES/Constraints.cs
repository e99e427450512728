// Stand-in for the UNET middleware: constraints a commit must keep, or be refused whole.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UNET.TES
{
  /// <summary>
  /// No two rows of the index's table have equal keys.
  /// </summary>
  public class IsKey<T, K>
  {
    public IsKey(Index<T, K> index)
    {
      index.table.schema.constraints.Add(proposal =>
      {
        if (!proposal.States.ContainsKey(index.table))
          return;
        List<K> keys = index.Keys(proposal);
        for (int i = 1; i < keys.Count; ++i)
          if (index.comparer.Compare(keys[i - 1], keys[i]) == 0)
            throw new InvalidOperationException("commit refused: two rows of a key index have equal keys");
      });
    }
  }

  /// <summary>
  /// Every row of table, projected, matches the key of a row of the index's table.
  /// </summary>
  public class References<T, R, K>
  {
    public References(Table<T> table, Projection<T, K> projection, Index<R, K> index)
    {
      table.schema.constraints.Add(proposal =>
      {
        if (!proposal.States.ContainsKey(table) && !proposal.States.ContainsKey(index.table))
          return;
        List<K> targets = index.Keys(proposal);
        if (table.Rows(proposal).Any(row => targets.BinarySearch(projection(row), index.comparer) < 0))
          throw new InvalidOperationException("commit refused: a row refers to no row of the referenced table");
      });
    }
  }

  /// <summary>
  /// A row of table whose projected key rows of the index's table still match is not deleted.
  /// </summary>
  public class IsReferenced<T, R, K>
  {
    public IsReferenced(Table<T> table, Projection<T, K> projection, Index<R, K> index)
    {
      table.schema.constraints.Add(proposal =>
      {
        if (!proposal.States.ContainsKey(table))
          return;
        List<K> kept = table.Rows(proposal).Select(row => projection(row)).ToList();
        kept.Sort(index.comparer);
        List<K> referring = index.Keys(proposal);
        foreach (T row in table.rows.Values)
        {
          K key = projection(row);
          if (kept.BinarySearch(key, index.comparer) < 0 && referring.BinarySearch(key, index.comparer) >= 0)
            throw new InvalidOperationException("commit refused: a deleted row is still referred to");
        }
      });
    }
  }
}
