// Serves ULocation::CellData, connects a client, applies two location events and prints what the
// client sees.
using System;
using System.Collections.Generic;
using System.Threading;
using Zaltario.UBase;
using Zaltario.ULocation;
using Zaltario.ULocation.CellData;
using Zaltario.ULocationIntegration;

/// <summary>
/// A CellData service that keeps the latest location of each object.
/// </summary>
class LatestLocation : Server
{
  /// <summary>
  /// Builds the new row from the event. In one write transaction it replaces every row already held
  /// for that object through the cursor, or inserts the row when the object has none. It returns
  /// true whatever the lookup found.
  /// </summary>
  public override bool apply_event(Schema schema, LocationEvent evt)
  {
    var row = new Location.RowType(evt.object_, evt.position_, evt.time_, evt.accuracy_);
    using (WriteTransaction xact = schema.WriteTransaction())
    {
      ICursor<Location.RowType> current = Location.object_(xact, evt.object_);
      bool found = false;
      foreach (Location.RowType old in current)
      {
        // Update writes at current.RowId, the row the enumeration is at, so it has to run inside
        // this loop.
        Location.Update(xact, current, row);
        found = true;
      }
      if (!found)
        Location.Insert(xact, row);
      // Commit runs inside the using block, before the transaction is disposed.
      xact.Commit();
    }
    return true;
  }

  /// <summary>
  /// Each event goes through apply_event in list order, each in its own transaction, so a later
  /// event for the same object overwrites an earlier one; the results of apply_event are not
  /// checked.
  /// </summary>
  public override bool apply_events(Schema schema, List<LocationEvent> events)
  {
    foreach (LocationEvent evt in events)
      apply_event(schema, evt);
    return true;
  }

  /// <summary>
  /// Returns true with the first row in object_ index order for obj, or false with a default row
  /// when there is none.
  /// </summary>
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

  public override bool object_is_going(Schema schema, UObject obj, TimeSpan expiry) { return false; }

  public override void locate_objects(Schema schema, List<LocationEvent> events) { }
}

static class Program
{
  /// <summary>
  /// "u" gives the sortable pattern yyyy-MM-dd HH:mm:ssZ; the object is narrowed to a Tag so that
  /// the Tag's text form is printed.
  /// </summary>
  static string Describe(Location.RowType row)
  {
    Tag tag = new Tag();
    tag.Narrow(row.object_);
    return "tag " + tag + " at " + row.time_.ToString("u") + ", standard error " + row.accuracy_.stderr_ + " m";
  }

  static void Main()
  {
    using (var service = new Schema(false))
    using (var stop = new ManualResetEventSlim())
    {
      service.ConnectAsServer(new LatestLocation(), false, 1, 0);
      // Dispatch runs on its own thread so the server can answer while Main makes client calls;
      // the loop re-checks stop only between Dispatch(50) calls.
      var dispatcher = new Thread(() => { while (!stop.IsSet) service.Dispatch(50); });
      dispatcher.Start();

      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        DateTime now = new DateTime(2026, 12, 13, 9, 0, 0, DateTimeKind.Utc);
        client.apply_event(new LocationEvent(new Tag(1), false, new Position(), now, new Accuracy(true, 1.2, 0.3)));
        // Tag 2's event is 5 seconds after tag 1's, so in time_ order it comes second.
        client.apply_event(new LocationEvent(new Tag(2), false, new Position(), now.AddSeconds(5), new Accuracy(true, 2.0, 0.8)));

        Console.WriteLine("Locations the client holds:");
        using (ReadTransaction xact = client.ReadTransaction())
          foreach (Location.RowType row in Location.time_(xact))
            Console.WriteLine("  " + Describe(row));

        Location.RowType found;
        if (client.get_object(new Tag(2), out found))
          Console.WriteLine("get_object: " + Describe(found));
      }
      // The client is disposed first; Join lets the dispatcher finish before the service is
      // disposed.
      stop.Set();
      dispatcher.Join();
    }
  }
}
