// Stand-in for the UNET middleware: tables of rows keyed by row id, their indexes and cursors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Zaltario.UBase;

namespace UNET.TES
{
  public delegate K Projection<T, K>(T row);

  public abstract class TableBase
  {
    internal readonly Schema schema;

    internal TableBase(Schema schema)
    {
      this.schema = schema;
      schema.tables.Add(this);
    }

    internal abstract void Propose(Proposal proposal, Change change);
    internal abstract void Accept(object state);
    internal abstract void Notify(Change change);
    internal abstract void WriteRow(BinaryWriter sink, object row);
    internal abstract object ReadRow(BinaryReader source);
    internal abstract byte[] Save();
    internal abstract void Load(byte[] data);
  }

  public class Table<T> : TableBase
  {
    private readonly IMarshaller<T> rowMarshaller;
    private readonly IMarshaller<Dictionary<ulong, T>> tableMarshaller;
    /// <summary>
    /// The committed rows; replaced whole by each commit, so a snapshot never changes.
    /// </summary>
    internal Dictionary<ulong, T> rows = new Dictionary<ulong, T>();
    private long lastId;
    private readonly List<Change> pending = new List<Change>();
    private readonly List<InsertEventHandler<T>> insertHandlers = new List<InsertEventHandler<T>>();
    private readonly List<UpdateEventHandler<T>> updateHandlers = new List<UpdateEventHandler<T>>();
    private readonly List<DeleteEventHandler<T>> deleteHandlers = new List<DeleteEventHandler<T>>();

    public Table(Schema schema, IMarshaller<T> rowMarshaller, IMarshaller<Dictionary<ulong, T>> tableMarshaller) : base(schema)
    {
      this.rowMarshaller = rowMarshaller;
      this.tableMarshaller = tableMarshaller;
    }

    public void AddInsertHandler(InsertEventHandler<T> handler) { lock (schema.sync) insertHandlers.Add(handler); }
    public void AddUpdateHandler(UpdateEventHandler<T> handler) { lock (schema.sync) updateHandlers.Add(handler); }
    public void AddDeleteHandler(DeleteEventHandler<T> handler) { lock (schema.sync) deleteHandlers.Add(handler); }

    private Change Staged(ChangeKind kind, ulong rowId, T row)
    {
      return new Change { Table = this, Kind = kind, Id = rowId, Row = row };
    }

    private ulong NextId() { return (ulong)Interlocked.Increment(ref lastId); }

    public void Insert(WriteTransaction xact, T row) { xact.changes.Add(Staged(ChangeKind.Insert, NextId(), row)); }
    public void Update(WriteTransaction xact, ulong rowId, T row) { xact.changes.Add(Staged(ChangeKind.Update, rowId, row)); }
    public void Delete(WriteTransaction xact, ulong rowId) { xact.changes.Add(Staged(ChangeKind.Delete, rowId, default(T))); }

    public void InsertPending(T row) { lock (pending) pending.Add(Staged(ChangeKind.Insert, NextId(), row)); }
    public void UpdatePending(ulong rowId, T row) { lock (pending) pending.Add(Staged(ChangeKind.Update, rowId, row)); }
    public void DeletePending(ulong rowId) { lock (pending) pending.Add(Staged(ChangeKind.Delete, rowId, default(T))); }

    /// <summary>
    /// Move the changes staged on the table into the transaction, in the order they were made.
    /// </summary>
    public void ApplyPending(WriteTransaction xact)
    {
      lock (pending)
      {
        xact.changes.AddRange(pending);
        pending.Clear();
      }
    }

    /// <summary>
    /// The rows the table holds after the proposal, or now if the proposal leaves it alone.
    /// </summary>
    internal IEnumerable<T> Rows(Proposal proposal)
    {
      object state;
      return proposal.States.TryGetValue(this, out state) ? ((Dictionary<ulong, T>)state).Values : rows.Values;
    }

    internal override void Propose(Proposal proposal, Change change)
    {
      object state;
      if (!proposal.States.TryGetValue(this, out state))
        proposal.States[this] = state = new Dictionary<ulong, T>(rows);
      var after = (Dictionary<ulong, T>)state;
      T old;
      if (after.TryGetValue(change.Id, out old) == (change.Kind == ChangeKind.Insert))
        throw new InvalidOperationException(change.Kind + " of row " + change.Id + ": " + (change.Kind == ChangeKind.Insert ? "the row exists" : "no such row"));
      change.Old = old;
      if (change.Kind == ChangeKind.Delete)
        after.Remove(change.Id);
      else
        after[change.Id] = (T)change.Row;
    }

    internal override void Accept(object state) { rows = (Dictionary<ulong, T>)state; }

    internal override void Notify(Change change)
    {
      switch (change.Kind)
      {
        case ChangeKind.Insert: foreach (var handler in insertHandlers.ToArray()) handler((T)change.Row); break;
        case ChangeKind.Update: foreach (var handler in updateHandlers.ToArray()) handler((T)change.Old, (T)change.Row); break;
        default: foreach (var handler in deleteHandlers.ToArray()) handler((T)change.Old); break;
      }
    }

    internal override void WriteRow(BinaryWriter sink, object row) { rowMarshaller.Marshall(sink, (T)row); }
    internal override object ReadRow(BinaryReader source) { return rowMarshaller.Unmarshall(source); }

    internal override byte[] Save()
    {
      var bytes = new MemoryStream();
      lock (schema.sync)
        tableMarshaller.Marshall(new BinaryWriter(bytes), rows);
      return bytes.ToArray();
    }

    /// <summary>
    /// Replace the rows with saved ones; new rows get ids above theirs.
    /// </summary>
    internal override void Load(byte[] data)
    {
      lock (schema.sync)
      {
        rows = tableMarshaller.Unmarshall(new BinaryReader(new MemoryStream(data)));
        if (rows.Count > 0)
          Interlocked.Exchange(ref lastId, Math.Max(Interlocked.Read(ref lastId), (long)rows.Keys.Max()));
      }
    }
  }

  public class Index<T, K>
  {
    internal readonly Table<T> table;
    internal readonly Projection<T, K> projection;
    internal readonly IComparer<K> comparer;

    public Index(Table<T> table, Projection<T, K> projection, IComparer<K> comparer)
    {
      this.table = table;
      this.projection = projection;
      this.comparer = comparer;
    }

    /// <summary>
    /// The keys of the rows the table holds after the proposal, in index order.
    /// </summary>
    internal List<K> Keys(Proposal proposal)
    {
      List<K> keys = table.Rows(proposal).Select(row => projection(row)).ToList();
      keys.Sort(comparer);
      return keys;
    }

    /// <summary>
    /// The committed rows of table whose key lies strictly between lower and upper, in index order.
    /// </summary>
    internal List<KeyValuePair<ulong, T>> Range(Table<T> table, K lower, K upper)
    {
      Dictionary<ulong, T> rows;
      lock (table.schema.sync)
        rows = table.rows;
      return rows.OrderBy(row => row.Key)
                 .Select(row => new { row, key = projection(row.Value) })
                 .Where(x => comparer.Compare(lower, x.key) < 0 && comparer.Compare(x.key, upper) < 0)
                 .OrderBy(x => x.key, comparer)
                 .Select(x => x.row).ToList();
    }
  }

  /// <summary>
  /// A key's place against an index range: Field(i) is 2 for each of the key's fields, then
  /// position (1 below, 2 at, 3 above the values), then 0.
  /// </summary>
  public struct IndexPrefix
  {
    private readonly ushort fields;
    private readonly ushort position;

    public IndexPrefix(ushort fields, ushort position)
    {
      this.fields = fields;
      this.position = position;
    }

    public int Field(int i) { return i < fields ? 2 : i == fields ? position : 0; }
  }

  /// <summary>
  /// The committed rows of an index range, read when enumeration starts; RowId is the id of the
  /// current row, so rows can be updated or deleted through the cursor during a foreach.
  /// </summary>
  public class Cursor<T, K> : ICursor<T>
  {
    private readonly Index<T, K> index;
    private readonly Table<T> table;
    private readonly K lower, upper;

    public Cursor(Index<T, K> index, Table<T> table, K lower, K upper)
    {
      this.index = index;
      this.table = table;
      this.lower = lower;
      this.upper = upper;
    }

    public ulong RowId { get; private set; }

    public IEnumerator<T> GetEnumerator()
    {
      foreach (KeyValuePair<ulong, T> row in index.Range(table, lower, upper))
      {
        RowId = row.Key;
        yield return row.Value;
      }
    }

    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }
}
