/*
 * Drives each remote operation of the CellData interface from a client against a served
 * CellDataService. It checks both what the service received and the rows mirrored to the client.
 * The service keeps one Location row per object: apply_event either updates the object's row
 * through the cursor or inserts one. object_is_going deletes that row and inserts a Handover row
 * whose time is the location time plus the expiry. Client-side insert, update, delete and commit
 * handlers record every mirrored change, which pins down the order and grouping of commits.
 * locate_objects only records its events, so the test polls for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocation;
using Zaltario.ULocation.CellData;
using Zaltario.ULocationIntegration;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps the latest Location of each object; an object that is going moves to Handover.
  /// </summary>
  class CellDataService : Server
  {
    public readonly List<LocationEvent> Applied = new List<LocationEvent>();
    public readonly List<LocationEvent> Located = new List<LocationEvent>();
    public TimeSpan Expiry;

    public override bool apply_event(Schema schema, LocationEvent evt)
    {
      Applied.Add(evt);
      var row = new Location.RowType(evt.object_, evt.position_, evt.time_, evt.accuracy_);
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<Location.RowType> current = Location.object_(xact, evt.object_);
        bool found = false;
        // The cursor walks committed rows, so updating through it while iterating is allowed. Its
        // RowId points the update at the current row.
        foreach (Location.RowType old in current)
        {
          Location.Update(xact, current, row);
          found = true;
        }
        if (!found)
          Location.Insert(xact, row);
        xact.Commit();
      }
      return true;
    }

    public override bool apply_events(Schema schema, List<LocationEvent> events)
    {
      // All stops at the first false, but apply_event always returns true. So each event is
      // applied, each in its own transaction and commit.
      return events.All(evt => apply_event(schema, evt));
    }

    public override bool object_is_going(Schema schema, UObject obj, TimeSpan expiry)
    {
      Expiry = expiry;
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<Location.RowType> current = Location.object_(xact, obj);
        foreach (Location.RowType row in current)
        {
          Location.Delete(xact, current);
          // The Handover time is the deleted row's time plus the expiry. In the test, 3 s plus one
          // minute gives T0 + 63 s.
          Handover.Insert(xact, new Handover.RowType(obj, new Cell(true), row.time_ + expiry));
        }
        xact.Commit();
      }
      return true;
    }

    public override bool get_object(Schema schema, UObject obj, out Location.RowType loc)
    {
      loc = new Location.RowType();
      using (ReadTransaction xact = schema.ReadTransaction())
        foreach (Location.RowType row in Location.object_(xact, obj))
        {
          loc = row;
          return true;
        }
      return false;
    }

    public override void locate_objects(Schema schema, List<LocationEvent> events)
    {
      // The test reads Located while polling, under the same lock.
      lock (Located)
        Located.AddRange(events);
    }
  }

  public class CellDataTests
  {
    internal static readonly DateTime T0 = new DateTime(2026, 12, 13, 9, 0, 0, DateTimeKind.Utc);
    internal static readonly UObject Tag1 = new Tag(1), Tag2 = new Tag(2);

    internal static LocationEvent Event(UObject obj, int seconds)
    {
      // The last Accuracy argument is seconds / 10.0, so an event at 3 seconds carries stderr 0.3.
      return new LocationEvent(obj, false, new Position(), T0.AddSeconds(seconds), new Accuracy(true, 1.5, seconds / 10.0));
    }

    [Fact]
    public void CallsReachTheServiceAndItsRowsReachTheClient()
    {
      var service = new CellDataService();
      var server = new Schema(false);
      server.ConnectAsServer(service, false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        var seen = new List<string>();
        Location.AddInsertHandler(client, row => seen.Add("insert " + row.time_.Second));
        Location.AddUpdateHandler(client, (old, row) => seen.Add("update " + old.time_.Second + " " + row.time_.Second));
        Location.AddDeleteHandler(client, row => seen.Add("delete " + row.time_.Second));
        client.AddCommitHandler(() => seen.Add("commit"));
        client.ConnectAsClient();

        Assert.True(client.apply_event(Event(Tag1, 1)));
        Assert.True(client.apply_events(new List<LocationEvent> { Event(Tag2, 2), Event(Tag1, 3) }));
        Assert.Equal(0.3, service.Applied[2].accuracy_.stderr_);
        Assert.Equal(Tag2, service.Applied[1].object_);

        using (ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Equal(new[] { Tag1, Tag2 }, Location.object_(xact).Select(row => row.object_));
          Assert.Equal(T0.AddSeconds(3), Location.object_(xact, Tag1).Single().time_);
          // Tag1's row at second 1 was replaced by the update to second 3, so time order gives
          // Tag2 and then Tag1.
          Assert.Equal(new[] { 2, 3 }, Location.time_(xact).Select(row => row.time_.Second));
          Assert.Equal(Tag2, Location.time_(xact, T0.AddSeconds(2)).Single().object_);
          Assert.Empty(Location.time_(xact, T0));
        }
        Location.RowType loc;
        Assert.True(client.get_object(Tag2, out loc));
        Assert.Equal(T0.AddSeconds(2), loc.time_);
        Assert.False(client.get_object(new Tag(9), out loc));

        Assert.True(client.object_is_going(Tag1, TimeSpan.FromMinutes(1)));
        Assert.Equal(TimeSpan.FromMinutes(1), service.Expiry);
        using (ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Empty(Location.object_(xact, Tag1));
          Assert.Equal(T0.AddSeconds(63), Handover.object_(xact, Tag1).Single().time_);
          Assert.Single(Handover.object_(xact));
        }
        // The Handover insert logs nothing because only Location handlers were added. The delete
        // reports the removed row's time, 3.
        Assert.Equal(new[] { "insert 1", "commit", "insert 2", "commit", "update 1 3", "commit", "delete 3", "commit" }, seen);

        client.locate_objects(new List<LocationEvent> { Event(Tag2, 4) });
        Serving.Eventually(() => { lock (service.Located) return service.Located.Count == 1; });
        Assert.Equal(T0.AddSeconds(4), service.Located[0].time_);
      }
    }
  }
}
