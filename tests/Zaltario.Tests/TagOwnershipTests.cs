/*
 * A test service stores tag-to-owner fixings, and a test checks that a client's fixings and
 * retractions show up in its copy of the table, read by tag and by owner. assert_fixing wraps its
 * single row into a batch. The batch first retracts each tag's existing fixing, each in its own
 * committed transaction, then inserts all rows in one further transaction. Retractions delete
 * through a cursor and report whether any row was removed.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocationIntegration;
using Zaltario.URobustLocation.TagOwnership;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps one TagIsFixedToObject row per tag; a tag fixed again moves to its new owner.
  /// </summary>
  class TagOwnershipService : Server
  {
    /// <summary>
    /// rows opens its cursor on the write transaction, which is passed where a ReadTransaction is
    /// expected. Each row the cursor reaches is deleted at the cursor. The transaction commits even
    /// when nothing was deleted, and true means at least one row went.
    /// </summary>
    static bool Delete(Schema schema, System.Func<ReadTransaction, ICursor<TagIsFixedToObject.RowType>> rows)
    {
      bool any = false;
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<TagIsFixedToObject.RowType> cursor = rows(xact);
        foreach (TagIsFixedToObject.RowType row in cursor)
        {
          TagIsFixedToObject.Delete(xact, cursor);
          any = true;
        }
        xact.Commit();
      }
      return any;
    }

    public override bool assert_fixing(Schema schema, UObject tag, UObject owner, Vector3D offset)
    {
      return assert_fixing_batch(schema, new List<TagIsFixedToObject.RowType> { new TagIsFixedToObject.RowType(tag, owner, offset) });
    }

    public override bool assert_fixing_batch(Schema schema, List<TagIsFixedToObject.RowType> batch)
    {
      // Removing old fixings first lets a tag that is fixed again move to its new owner instead of
      // gaining a second row. These deletes commit before the insert transaction opens.
      foreach (TagIsFixedToObject.RowType row in batch)
        retract_fixing_by_tag(schema, row.tag_);
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        foreach (TagIsFixedToObject.RowType row in batch)
          TagIsFixedToObject.Insert(xact, row);
        xact.Commit();
      }
      return true;
    }

    public override bool retract_fixings_by_owner(Schema schema, UObject owner) { return Delete(schema, xact => TagIsFixedToObject.owner_(xact, owner)); }
    public override bool retract_fixing_by_tag(Schema schema, UObject tag) { return Delete(schema, xact => TagIsFixedToObject.tag_(xact, tag)); }
  }

  public class TagOwnershipTests
  {
    [Fact]
    public void FixingsReachTheClientByTagAndByOwner()
    {
      UObject tag1 = new Tag(1), tag2 = new Tag(2), tag3 = new Tag(3), pallet = new Tag(100), forklift = new Tag(101);
      var server = new Schema(false);
      server.ConnectAsServer(new TagOwnershipService(), false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        // The offset belongs to the row and is stored as given.
        Assert.True(client.assert_fixing(tag1, pallet, new Vector3D(0.5, 0, 1)));
        Assert.True(client.assert_fixing_batch(new List<TagIsFixedToObject.RowType>
        {
          new TagIsFixedToObject.RowType(tag2, forklift, new Vector3D(0, 1, 2)),
          new TagIsFixedToObject.RowType(tag3, forklift, new Vector3D(0, -1, 2)),
        }));
        using (ReadTransaction xact = client.ReadTransaction())
        {
          // The tag_ index lists the rows as tag1, tag2, tag3. The owner_ index puts pallet's row
          // before forklift's two rows.
          Assert.Equal(new[] { tag1, tag2, tag3 }, TagIsFixedToObject.tag_(xact).Select(row => row.tag_));
          Assert.Equal(new Vector3D(0, -1, 2), TagIsFixedToObject.tag_(xact, tag3).Single().offset_);
          Assert.Equal(new[] { tag2, tag3 }, TagIsFixedToObject.owner_(xact, forklift).Select(row => row.tag_));
          Assert.Equal(new[] { pallet, forklift, forklift }, TagIsFixedToObject.owner_(xact).Select(row => row.owner_));
        }
        // Retracting by forklift removes tag2 and tag3, so a later retract of tag2 finds nothing
        // and answers false. tag1 is then removed by tag, which leaves the table empty.
        Assert.True(client.retract_fixings_by_owner(forklift));
        Assert.False(client.retract_fixing_by_tag(tag2));
        Assert.True(client.retract_fixing_by_tag(tag1));
        using (ReadTransaction xact = client.ReadTransaction())
          Assert.Empty(TagIsFixedToObject.tag_(xact));
      }
    }
  }
}
