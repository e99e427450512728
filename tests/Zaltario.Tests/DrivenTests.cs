/*
 * Tests the IsDrivenBy operations of a DrivenService served to a client, where each row links a
 * driven object to its driver with a transform. Every service operation works in its own write
 * transaction. Removals share one helper that deletes, through a cursor, the rows a chosen index
 * yields and a predicate accepts, and reports whether any were removed. set_driven_object clears
 * the driven object's rows and then asserts the new one, so it commits twice. The test follows a
 * car, trailer, box and crane through these operations and reads the result through both indexes.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocation;
using Zaltario.ULocation.Driven;
using Zaltario.ULocationIntegration;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps the IsDrivenBy rows as asked; set_driven_object gives an object a single driver.
  /// </summary>
  class DrivenService : Server
  {
    // Delete the rows the cursor shows; false when there were none.
    static bool Delete(Schema schema, System.Func<ReadTransaction, ICursor<IsDrivenBy.RowType>> rows, System.Predicate<IsDrivenBy.RowType> which)
    {
      bool any = false;
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<IsDrivenBy.RowType> cursor = rows(xact);
        foreach (IsDrivenBy.RowType row in cursor)
          if (which(row))
          {
            // Deleting through the cursor targets the row at its current RowId, while the cursor
            // itself keeps walking the committed rows.
            IsDrivenBy.Delete(xact, cursor);
            any = true;
          }
        xact.Commit();
      }
      return any;
    }

    public override bool set_driven_object(Schema schema, IsDrivenBy.RowType r)
    {
      remove_driven_object(schema, r.driven_);
      return assert_driven(schema, r);
    }

    public override bool remove_driven_object(Schema schema, UObject driven)
    {
      return Delete(schema, xact => IsDrivenBy.driven_(xact, driven), row => true);
    }

    public override bool remove_driver_object(Schema schema, UObject driver)
    {
      return Delete(schema, xact => IsDrivenBy.driver_(xact, driver), row => true);
    }

    public override bool remove_object(Schema schema, UObject obj)
    {
      // The non-short-circuit | runs both removals even when the first one finds rows.
      return remove_driven_object(schema, obj) | remove_driver_object(schema, obj);
    }

    public override bool assert_driven(Schema schema, IsDrivenBy.RowType r)
    {
      return assert_driven_batch(schema, new List<IsDrivenBy.RowType> { r });
    }

    public override bool retract_driven(Schema schema, IsDrivenBy.RowType r)
    {
      return Delete(schema, xact => IsDrivenBy.driven_(xact, r.driven_), row => row.driver_ == r.driver_);
    }

    public override bool assert_driven_batch(Schema schema, List<IsDrivenBy.RowType> r)
    {
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        // Rows are staged as pending and then moved into the transaction by ApplyPending, before
        // the single Commit.
        foreach (IsDrivenBy.RowType row in r)
          IsDrivenBy.InsertPending(xact, row);
        IsDrivenBy.ApplyPending(xact);
        xact.Commit();
      }
      return true;
    }
  }

  public class DrivenTests
  {
    static readonly UObject Car = new Tag(10), Trailer = new Tag(11), Box = new Tag(12), Crane = new Tag(13);

    static IsDrivenBy.RowType Drives(UObject driver, UObject driven)
    {
      // Drives takes the driver first, while the row takes the driven object first.
      return new IsDrivenBy.RowType(driven, driver, new Transform(new Vector3D(1, 2, 3), new Quaternion()));
    }

    static (UObject, UObject)[] Pairs(Schema client, System.Func<ReadTransaction, ICursor<IsDrivenBy.RowType>> cursor)
    {
      using (ReadTransaction xact = client.ReadTransaction())
        return cursor(xact).Select(row => (row.driver_, row.driven_)).ToArray();
    }

    [Fact]
    public void OperationsChangeTheRowsTheClientReads()
    {
      var server = new Schema(false);
      server.ConnectAsServer(new DrivenService(), false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        Assert.True(client.assert_driven_batch(new List<IsDrivenBy.RowType> { Drives(Car, Trailer), Drives(Trailer, Box) }));
        // This replaces Trailer as Box's driver, leaving Car driving Trailer and Crane driving
        // Box.
        Assert.True(client.set_driven_object(Drives(Crane, Box)));
        Assert.Equal(new[] { (Car, Trailer), (Crane, Box) }, Pairs(client, xact => IsDrivenBy.driven_(xact)));
        Assert.Equal(new[] { (Crane, Box) }, Pairs(client, xact => IsDrivenBy.driver_(xact, Crane)));
        using (ReadTransaction xact = client.ReadTransaction())
          Assert.Equal(new Vector3D(1, 2, 3), IsDrivenBy.driven_(xact, Box).Single().transform_.offset_);

        Assert.True(client.assert_driven(Drives(Car, Box)));
        // Two rows now share the key Box, so they are sorted by driver before comparing.
        Assert.Equal(new[] { (Car, Box), (Crane, Box) }, Pairs(client, xact => IsDrivenBy.driven_(xact, Box)).OrderBy(p => p.Item1).ToArray());
        Assert.True(client.retract_driven(Drives(Car, Box)));
        // The matching row is already gone, so nothing is deleted and the result is false.
        Assert.False(client.retract_driven(Drives(Car, Box)));
        Assert.True(client.remove_driver_object(Car));
        Assert.Equal(new[] { (Crane, Box) }, Pairs(client, xact => IsDrivenBy.driver_(xact)));
        Assert.True(client.assert_driven(Drives(Car, Trailer)));
        Assert.True(client.remove_object(Crane));
        Assert.True(client.remove_driven_object(Trailer));
        // Crane's row went with remove_object and Car's with remove_driven_object(Trailer), so no
        // rows remain.
        Assert.Empty(Pairs(client, xact => IsDrivenBy.driver_(xact)));
      }
    }
  }
}
