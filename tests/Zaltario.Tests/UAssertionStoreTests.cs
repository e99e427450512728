/*
 * Tests the assertion store with two test services. The configuration service keeps one definition
 * per assertion type. The data service applies persistent and transient asserts, retractions and
 * batches to the Assertions table, which a PartitionSchema client reads by type.
 * SharedConfiguration starts the configuration server once, in its static constructor, and hands
 * out client schemas. AssertionDataService records the name of each call, and every call deletes
 * matching rows and inserts new ones in a single committed write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.UAssertionStore;
using Zaltario.UAssertionStore.Data;
using Zaltario.UBase;
using Config = Zaltario.UAssertionStore.Configuration;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps one AssertionTypes row per assertion type.
  /// </summary>
  class ConfigurationService : Config.Server
  {
    /// <summary>
    /// Deletes, at the cursor, every row of the type inside the caller's transaction, without
    /// committing it. Returns true if any row was there.
    /// </summary>
    static bool Remove(Config.WriteTransaction xact, Symbol type)
    {
      ICursor<AssertionDefinition> rows = Config.AssertionTypes.assertion_type_(xact, type);
      bool any = false;
      foreach (AssertionDefinition row in rows)
      {
        Config.AssertionTypes.Delete(xact, rows);
        any = true;
      }
      return any;
    }

    public override bool set_assertion_type(Config.Schema schema, AssertionDefinition definition)
    {
      using (Config.WriteTransaction xact = schema.WriteTransaction())
      {
        // Removing before inserting in the same commit turns set_assertion_type into a replace, so
        // each type keeps one row.
        Remove(xact, definition.assertion_type_);
        Config.AssertionTypes.Insert(xact, definition);
        xact.Commit();
      }
      return true;
    }

    public override bool remove_assertion_type(Config.Schema schema, Symbol assertion_type)
    {
      using (Config.WriteTransaction xact = schema.WriteTransaction())
      {
        // Answers false when no row existed, which the test's second remove depends on.
        bool any = Remove(xact, assertion_type);
        xact.Commit();
        return any;
      }
    }
  }

  /// <summary>
  /// The one Configuration service of the test run: AssertionConfiguration connects to it once
  /// per process, so it is never stopped.
  /// </summary>
  static class SharedConfiguration
  {
    static SharedConfiguration()
    {
      var server = new Config.Schema(false);
      server.ConnectAsServer(new ConfigurationService(), false, 1, 0);
      // The Serving object is not kept, but its background thread goes on dispatching; being a
      // background thread, it does not keep the process alive.
      new Serving(server, server.Dispatch);
    }

    /// <summary>
    /// A client schema of the shared service.
    /// </summary>
    public static Config.Schema Client()
    {
      // Each call makes a new client schema, which the caller disposes.
      Config.Schema client = new Config.Schema(false);
      client.ConnectAsClient();
      return client;
    }
  }

  /// <summary>
  /// Keeps Assertions rows, serving as a PartitionSchema to read them by type; a retraction
  /// removes the rows of the same type and object.
  /// </summary>
  class AssertionDataService : Zaltario.UAssertionStore.Data.Server
  {
    /// <summary>
    /// Names of the handled calls in the order they arrived, added under a lock.
    /// </summary>
    public readonly List<string> Calls = new List<string>();

    /// <summary>
    /// Rows match on type and where_ alone, so a retraction's values do not need to match.
    /// </summary>
    static bool Same(AssertionRow row, AssertionRow other)
    {
      return row.assertion_type_ == other.assertion_type_ && row.where_ == other.where_;
    }

    /// <summary>
    /// Reads the current rows through a partition read transaction on the same server schema,
    /// opened while the write transaction is open. Each row that delete accepts is deleted at its
    /// cursor position, then inserts are added and the write commits once. The cast requires the
    /// schema to be a PartitionSchema.
    /// </summary>
    void Apply(Schema schema, string call, IEnumerable<AssertionRow> inserts, Func<AssertionRow, bool> delete)
    {
      lock (Calls)
        Calls.Add(call);
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        using (PartitionReadTransaction read = ((PartitionSchema)schema).PartitionReadTransaction())
        {
          ICursor<AssertionRow> rows = PartitionSchema.assertion_type_(read);
          foreach (AssertionRow row in rows)
            if (delete(row))
              Assertions.Delete(xact, rows);
        }
        foreach (AssertionRow row in inserts)
          Assertions.Insert(xact, row);
        xact.Commit();
      }
    }

    void RetractAll(Schema schema, string call, Symbol type, Blob where)
    {
      // A null where removes every row of the type; otherwise only rows whose value bytes equal
      // where's bytes are removed. For example, where {2} removes Occupied on bay2 (values 2) but
      // keeps bay1 (values 1).
      Apply(schema, call, new AssertionRow[0], row => row.assertion_type_ == type && (where == null || row.values_.Data.SequenceEqual(where.Data)));
    }

    /// <summary>
    /// Persistent and transient calls share one implementation and differ only in the name
    /// recorded. The insert-only calls pass a filter that matches nothing.
    /// </summary>
    public override void persistent_assert(Schema schema, AssertionRow row) { Apply(schema, "persistent_assert", new[] { row }, r => false); }
    public override void persistent_retract(Schema schema, AssertionRow row) { Apply(schema, "persistent_retract", new AssertionRow[0], r => Same(r, row)); }
    public override void persistent_retract_all(Schema schema, Symbol type, Blob where) { RetractAll(schema, "persistent_retract_all", type, where); }
    /// <summary>
    /// A batch deletes the rows that match any entry in deletes by type and where_, then inserts.
    /// </summary>
    public override void persistent_apply_batch(Schema schema, List<AssertionRow> inserts, List<AssertionRow> deletes) { Apply(schema, "persistent_apply_batch", inserts, r => deletes.Any(d => Same(r, d))); }
    public override void transient_assert(Schema schema, AssertionRow row) { Apply(schema, "transient_assert", new[] { row }, r => false); }
    public override void transient_retract(Schema schema, AssertionRow row) { Apply(schema, "transient_retract", new AssertionRow[0], r => Same(r, row)); }
    public override void transient_retract_all(Schema schema, Symbol type, Blob where) { RetractAll(schema, "transient_retract_all", type, where); }
    public override void transient_apply_batch(Schema schema, List<AssertionRow> inserts, List<AssertionRow> deletes) { Apply(schema, "transient_apply_batch", inserts, r => deletes.Any(d => Same(r, d))); }
  }

  public class UAssertionStoreTests
  {
    internal static readonly Symbol Occupied = new Symbol("Parking::Occupied"), Reserved = new Symbol("Parking::Reserved");

    /// <summary>
    /// Every row gets the time CellDataTests.T0, and the given bytes become its values.
    /// </summary>
    static AssertionRow Row(Symbol type, UObject where, params byte[] values)
    {
      return new AssertionRow(type, where, CellDataTests.T0, new Blob(values));
    }

    static string[] Rows(PartitionSchema reader, Func<PartitionReadTransaction, ICursor<AssertionRow>> cursor)
    {
      // Formats each row as type, id without leading zeros, and comma-joined values; Occupied on
      // bay1 with value 1 gives "Parking::Occupied 1 1".
      using (PartitionReadTransaction xact = reader.PartitionReadTransaction())
        return cursor(xact).Select(row => row.assertion_type_ + " " + row.where_.Id.ToString().TrimStart('0') + " " + string.Join(",", row.values_.Data)).ToArray();
    }

    [Fact]
    public void ConfigurationKeepsTheAssertionTypesSet()
    {
      Symbol checkedType = new Symbol("Audit::Checked");
      using (Config.Schema client = SharedConfiguration.Client())
      {
        // Audit::Checked is defined with a one-day maximum age, then set again with two days.
        var definition = new AssertionDefinition(checkedType, new Symbol("Audit"), new Symbol("Site"), TimeSpan.FromDays(1), new List<Symbol> { new Symbol("UBase::Bool") }, (UserDataVisible)0);
        Assert.True(client.set_assertion_type(definition));
        definition.maximum_age_ = TimeSpan.FromDays(2);
        Assert.True(client.set_assertion_type(definition));
        using (Config.ReadTransaction xact = client.ReadTransaction())
        {
          // Only the second definition remains, with two days.
          Assert.Equal(TimeSpan.FromDays(2), Config.AssertionTypes.assertion_type_(xact, checkedType).Single().maximum_age_);
          Assert.Contains(checkedType, Config.AssertionTypes.assertion_type_(xact).Select(row => row.assertion_type_));
        }
        Assert.True(client.remove_assertion_type(checkedType));
        Assert.False(client.remove_assertion_type(checkedType));
        using (Config.ReadTransaction xact = client.ReadTransaction())
          Assert.Empty(Config.AssertionTypes.assertion_type_(xact, checkedType));
      }
    }

    [Fact]
    public void DataCallsChangeTheRowsAPartitionReads()
    {
      UObject bay1 = new Zaltario.ULocationIntegration.Tag(1), bay2 = new Zaltario.ULocationIntegration.Tag(2);
      var service = new AssertionDataService();
      var server = new PartitionSchema(false);
      // A PartitionSchema is used because Apply casts the schema it is handed to one.
      server.ConnectAsServer(service, false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      using (var reader = new PartitionSchema(false))
      {
        client.ConnectAsClient();
        reader.ConnectAsClient(new Symbol("Parking"), null);
        // The persistent results below are checked at once, while the transient ones are waited
        // for with Eventually.
        client.persistent_assert(Row(Occupied, bay1, 1));
        client.persistent_apply_batch(new List<AssertionRow> { Row(Reserved, bay2, 7), Row(Occupied, bay2, 2) }, new List<AssertionRow>());
        // Rows follow the assertion_type_ index: Occupied before Reserved, and within Occupied,
        // bay1 before bay2.
        Assert.Equal(new[] { "Parking::Occupied 1 1", "Parking::Occupied 2 2", "Parking::Reserved 2 7" }, Rows(reader, PartitionSchema.assertion_type_));
        Assert.Equal(new[] { "Parking::Reserved 2 7" }, Rows(reader, xact => PartitionSchema.assertion_type_(xact, Reserved)));

        // Retraction matches on type and where_ only, so a valueless Row(Occupied, bay1) removes
        // the row holding value 1. retract_all with bytes {2} then removes Occupied on bay2.
        client.persistent_retract(Row(Occupied, bay1));
        client.persistent_retract_all(Occupied, new Blob(new byte[] { 2 }));
        Assert.Equal(new[] { "Parking::Reserved 2 7" }, Rows(reader, PartitionSchema.assertion_type_));

        client.transient_assert(Row(Occupied, bay1, 3));
        // Occupied on bay2 is inserted and Reserved on bay2 is deleted, leaving two rows, both
        // Occupied.
        client.transient_apply_batch(new List<AssertionRow> { Row(Occupied, bay2, 4) }, new List<AssertionRow> { Row(Reserved, bay2) });
        Serving.Eventually(() => Rows(reader, PartitionSchema.assertion_type_).Length == 2 && Rows(reader, xact => PartitionSchema.assertion_type_(xact, Reserved)).Length == 0);
        client.transient_retract(Row(Occupied, bay1));
        // A null where removes every Occupied row, which empties the table.
        client.transient_retract_all(Occupied, null);
        Serving.Eventually(() => Rows(reader, PartitionSchema.assertion_type_).Length == 0);
        // The service received the calls in the order they were sent.
        Assert.Equal(new[] { "persistent_assert", "persistent_apply_batch", "persistent_retract", "persistent_retract_all",
                             "transient_assert", "transient_apply_batch", "transient_retract", "transient_retract_all" }, service.Calls);
      }
    }
  }
}
