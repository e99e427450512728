/*
 * Exercises typed assertion fields end to end. Assertion types are defined in the shared
 * configuration, a Data service is served, and an AssertionPartition for Parking is opened over
 * it. AssertionRowSink turns typed Write calls into a row's values and checks each value's type
 * and the field count against the type's definition. AssertionRowSource reads the values back in
 * the same order. The first test stores a row and reads it back through a partition read
 * transaction. The second reads the sink's values straight from the row, without the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.UAssertionStore;
using Zaltario.UAssertionStore.Data;
using Zaltario.UBase;
using Zaltario.UDMAPI;
using Config = Zaltario.UAssertionStore.Configuration;

namespace Zaltario.Tests
{
  public class AssertionExchangeTests
  {
    static readonly Symbol Parking = new Symbol("Parking"), Reading = new Symbol("Parking::Reading"), Owner = new Symbol("Parking::Owner"), Other = new Symbol("Site::Other");

    static AssertionDefinition Definition(Symbol type, Symbol partition, params string[] fields)
    {
      // Every test type shares the Bay cellular level and a one-hour maximum age. Only the type,
      // the partition and the field type names differ.
      return new AssertionDefinition(type, partition, new Symbol("Bay"), TimeSpan.FromHours(1), fields.Select(field => new Symbol(field)).ToList(), (UserDataVisible)0);
    }

    /// <summary>
    /// Defines the types in the shared Configuration service, serves Data, and runs the test with
    /// a partition of "Parking".
    /// </summary>
    static void WithPartition(Action<AssertionPartition> test)
    {
      using (Config.Schema configuration = SharedConfiguration.Client())
      {
        configuration.set_assertion_type(Definition(Reading, Parking, "UBase::Double", "UBase::String"));
        configuration.set_assertion_type(Definition(Owner, Parking, "UBase::Int", "Vendor::Badge"));
        configuration.set_assertion_type(Definition(Other, new Symbol("Site"), "UBase::Bool"));
      }
      var server = new PartitionSchema(false);
      server.ConnectAsServer(new AssertionDataService(), false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var partition = new AssertionPartition(Parking, null))
        test(partition);
    }

    [Fact]
    public void TypedFieldsGoToTheStoreAndComeBack()
    {
      WithPartition(partition =>
      {
        // Only the two types whose partition is Parking get descriptors, while transfers are known
        // for Other as well.
        Assert.Equal(new[] { Owner, Reading }, partition.Descriptors.Keys.OrderBy(type => type));
        Assert.True(partition.Transfers.ContainsKey(Other));

        var row = new AssertionRow(Reading, new Zaltario.ULocationIntegration.Tag(4), CellDataTests.T0, null);
        using (var sink = new AssertionRowSink(row, partition))
        {
          sink.Write(2.5);
          // Values stays null until every field of the type has been written, and Reading has two.
          Assert.Null(sink.Values);
          sink.Write("bay 4");
          row.values_ = sink.Values;
        }
        partition.Schema.persistent_assert(row);

        using (PartitionReadTransaction xact = partition.ReadTransaction())
        using (var source = new AssertionRowSource(AssertionPartition.Rows(xact, Reading).Single(), partition))
        {
          double level;
          string name;
          source.Read(out level);
          source.Read(out name);
          Assert.Equal(2.5, level);
          Assert.Equal("bay 4", name);
          // Both fields of Reading have already been read, so a third read is past the last field.
          Assert.Throws<AssertionArityError>(() => source.Read(out name));
          Assert.Single(AssertionPartition.Rows(xact));
        }
      });
    }

    [Fact]
    public void FieldsOfTheWrongTypeOrPastTheLastAreRefused()
    {
      WithPartition(partition =>
      {
        var row = new AssertionRow(Owner, new UObject(), CellDataTests.T0, null);
        // "Vendor::Badge" has no transfer of its own, so it carries a UBase::Object.
        Assert.Same(AssertionDataExchange.Transfers[new Symbol("UBase::Object")], partition.Transfers[Owner][1]);
        using (var sink = new AssertionRowSink(row, partition))
          Assert.Throws<AssertionTypeError>(() => sink.Write(1.5));
        // A new sink starts again at the first field.
        using (var sink = new AssertionRowSink(row, partition))
        {
          sink.Write(3);
          sink.Write((UObject)new Zaltario.ULocationIntegration.Tag(9));
          // Owner has two fields, so a third write is refused with an arity error rather than a
          // type error.
          Assert.Throws<AssertionArityError>(() => sink.Write(4));
          row.values_ = sink.Values;
        }
        using (var source = new AssertionRowSource(row, partition))
        {
          int count;
          UObject badge;
          source.Read(out count);
          source.Read(out badge);
          Assert.Equal(3, count);
          Assert.Equal((UObject)new Zaltario.ULocationIntegration.Tag(9), badge);
        }
      });
    }
  }
}
