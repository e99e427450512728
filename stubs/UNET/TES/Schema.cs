// Stand-in for the UNET middleware: a schema is a set of tables changed only by whole commits,
// each passed on to the client schemas subscribed to it.
using System;
using System.Collections.Generic;
using System.IO;
using Zaltario.UBase;

namespace UNET.TES
{
  internal enum ChangeKind : byte { Insert, Update, Delete }

  /// <summary>
  /// One staged row change; Old is the row it replaces or deletes, filled in when it is applied.
  /// </summary>
  internal class Change
  {
    internal TableBase Table;
    internal ChangeKind Kind;
    internal ulong Id;
    internal object Row;
    internal object Old;
  }

  /// <summary>
  /// The rows each table touched by a commit would hold after it.
  /// </summary>
  internal class Proposal
  {
    internal readonly Dictionary<TableBase, object> States = new Dictionary<TableBase, object>();
  }

  public class Schema
  {
    /// <summary>
    /// Taken by commits, synchronisation and cursor snapshots, so none sees half a commit.
    /// </summary>
    internal readonly object sync = new object();
    internal readonly List<TableBase> tables = new List<TableBase>();
    internal readonly List<Action<Proposal>> constraints = new List<Action<Proposal>>();
    internal Persistent persistent;
    internal Client connection;
    internal Server server;
    private readonly List<Client> clients = new List<Client>();
    private readonly bool dataless;
    private readonly List<CommitEventHandler> commitHandlers = new List<CommitEventHandler>();
    private readonly List<EstablishEventHandler> establishHandlers = new List<EstablishEventHandler>();
    private readonly List<InvalidEventHandler> invalidHandlers = new List<InvalidEventHandler>();

    public Schema(bool dataless) { this.dataless = dataless; }

    public bool IsDataless() { return dataless; }

    public void AddUserCommitHandler(CommitEventHandler handler) { lock (sync) commitHandlers.Add(handler); }
    public void AddUserEstablishHandler(EstablishEventHandler handler) { lock (sync) establishHandlers.Add(handler); }
    public void AddUserInvalidHandler(InvalidEventHandler handler) { lock (sync) invalidHandlers.Add(handler); }

    /// <summary>
    /// Apply the changes as one commit. When check is set (a local commit), a change of a missing
    /// row or a broken constraint throws and nothing is applied. After applying: save, pass the
    /// changes on to subscribed clients, then run the row handlers and the commit handlers.
    /// </summary>
    internal void Apply(List<Change> changes, bool check)
    {
      lock (sync)
      {
        var proposal = new Proposal();
        foreach (Change change in changes)
          change.Table.Propose(proposal, change);
        if (check)
          foreach (Action<Proposal> constraint in constraints)
            constraint(proposal);
        foreach (KeyValuePair<TableBase, object> state in proposal.States)
          state.Key.Accept(state.Value);
        if (persistent != null)
          persistent.Save();
        if (clients.Count > 0)
        {
          byte[] update = Encode(changes);
          foreach (Client client in clients.ToArray())
            client.schema.Apply(client.schema.Decode(update), false);
        }
        foreach (Change change in changes)
          change.Table.Notify(change);
        foreach (CommitEventHandler handler in commitHandlers.ToArray())
          handler();
      }
    }

    // The changes through the tables' row marshallers: table number, kind, row id, row.
    private byte[] Encode(List<Change> changes)
    {
      var bytes = new MemoryStream();
      var sink = new BinaryWriter(bytes);
      sink.Write(changes.Count);
      foreach (Change change in changes)
      {
        sink.Write(tables.IndexOf(change.Table));
        sink.Write((byte)change.Kind);
        sink.Write(change.Id);
        if (change.Kind != ChangeKind.Delete)
          change.Table.WriteRow(sink, change.Row);
      }
      return bytes.ToArray();
    }

    private List<Change> Decode(byte[] update)
    {
      var source = new BinaryReader(new MemoryStream(update));
      var changes = new List<Change>();
      for (int n = source.ReadInt32(); n > 0; --n)
      {
        var change = new Change { Table = tables[source.ReadInt32()], Kind = (ChangeKind)source.ReadByte(), Id = source.ReadUInt64() };
        if (change.Kind != ChangeKind.Delete)
          change.Row = change.Table.ReadRow(source);
        changes.Add(change);
      }
      return changes;
    }

    /// <summary>
    /// Copy every table into the client's schema and pass it each later commit.
    /// </summary>
    internal void Subscribe(Client client)
    {
      lock (sync)
      {
        for (int i = 0; i < tables.Count; ++i)
          client.schema.tables[i].Load(tables[i].Save());
        clients.Add(client);
      }
    }

    internal void Unsubscribe(Client client) { lock (sync) clients.Remove(client); }

    /// <summary>
    /// The service went away: its clients' data are no longer kept up.
    /// </summary>
    internal void DropClients()
    {
      Client[] dropped;
      lock (sync)
      {
        dropped = clients.ToArray();
        clients.Clear();
      }
      foreach (Client client in dropped)
        client.schema.Invalidated();
    }

    internal void Established() { foreach (EstablishEventHandler handler in establishHandlers.ToArray()) handler(); }
    internal void Invalidated() { foreach (InvalidEventHandler handler in invalidHandlers.ToArray()) handler(); }
  }
}
