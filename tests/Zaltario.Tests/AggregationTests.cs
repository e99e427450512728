/*
 * Checks that locate_objects sent from a client reaches a served AggregationService, and that the
 * Location rows it inserts become readable on the client in the order of the object_ and time_
 * indexes. The server schema is dispatched through Serving while the client connects to it. The
 * call returns nothing to wait on, so the test polls until both rows have arrived before
 * asserting.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.Aggregation.Aggregated;
using Zaltario.UBase;
using Zaltario.ULocation;

namespace Zaltario.Tests
{
  /// <summary>
  /// Records each located object in the Location table, reported by the service's cell.
  /// </summary>
  class AggregationService : Server
  {
    public readonly Zaltario.UCell.Cell Cell = new Zaltario.ULocation.Cell(true);

    public override void locate_objects(Schema schema, List<LocationEvent> events)
    {
      // All events of one call are committed together. Leaving the using block without Commit
      // would discard them.
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        foreach (LocationEvent evt in events)
          Location.Insert(xact, new Location.RowType(Cell, evt.object_, evt.position_, evt.time_, evt.accuracy_, evt.remove_));
        xact.Commit();
      }
    }
  }

  public class AggregationTests
  {
    [Fact]
    public void LocatedObjectsReachTheClientsTable()
    {
      var service = new AggregationService();
      var server = new Schema(false);
      server.ConnectAsServer(service, false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        // Tag2 is sent first and with the earlier time, so the two indexes give opposite orders
        // below.
        client.locate_objects(new List<LocationEvent> { CellDataTests.Event(CellDataTests.Tag2, 1), CellDataTests.Event(CellDataTests.Tag1, 2) });
        Serving.Eventually(() =>
        {
          using (ReadTransaction xact = client.ReadTransaction())
            return Location.object_(xact).Count() == 2;
        });
        using (ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Equal(new[] { CellDataTests.Tag1, CellDataTests.Tag2 }, Location.object_(xact).Select(row => row.object_));
          Assert.Equal(new[] { CellDataTests.Tag2, CellDataTests.Tag1 }, Location.time_(xact).Select(row => row.object_));
          Location.RowType tag1 = Location.object_(xact, CellDataTests.Tag1).Single();
          Assert.Equal(service.Cell.Id, tag1.cell_.Id);
          // Event(Tag1, 2) sets stderr to 2 / 10.0, which is 0.2.
          Assert.Equal(0.2, tag1.accuracy_.stderr_);
          Assert.Equal(CellDataTests.Tag2, Location.time_(xact, CellDataTests.T0.AddSeconds(1)).Single().object_);
        }
      }
    }
  }
}
