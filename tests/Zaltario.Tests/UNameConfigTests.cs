/*
 * A test service keeps HasUniqueName and IsUserVisible rows, and a test asserts and retracts them
 * from a client. Every change goes through Change, which applies it in one write transaction and
 * reports a commit refused with InvalidOperationException as false. The test relies on the tables
 * refusing a second row for the same type, so a repeated assert answers false and the first row
 * stays.
 */
using System;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.UName.Config;

namespace Zaltario.Tests
{
  /// <summary>
  /// Adds and removes the Config rows of a type; a refused commit answers false.
  /// </summary>
  class ConfigService : Server
  {
    /// <summary>
    /// Only the Commit is guarded: an exception from change itself reaches the caller.
    /// </summary>
    static bool Change(Schema schema, Action<WriteTransaction> change)
    {
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        change(xact);
        try
        {
          xact.Commit();
          return true;
        }
        catch (InvalidOperationException)
        {
          return false;
        }
      }
    }

    public override bool assert_unique_name(Schema schema, Symbol t)
    {
      return Change(schema, xact => HasUniqueName.Insert(xact, new HasUniqueName.RowType(t)));
    }

    public override void retract_unique_name(Schema schema, Symbol t)
    {
      // retract_unique_name returns nothing, so the result of Change is dropped.
      Change(schema, xact =>
      {
        ICursor<HasUniqueName.RowType> rows = HasUniqueName.type_(xact, t);
        foreach (HasUniqueName.RowType row in rows)
          HasUniqueName.Delete(xact, rows);
      });
    }

    public override bool assert_user_visible(Schema schema, Symbol t, string visible_name)
    {
      return Change(schema, xact => IsUserVisible.Insert(xact, new IsUserVisible.RowType(t, visible_name)));
    }

    public override bool retract_user_visible(Schema schema, Symbol t)
    {
      return Change(schema, xact =>
      {
        ICursor<IsUserVisible.RowType> rows = IsUserVisible.type_(xact, t);
        foreach (IsUserVisible.RowType row in rows)
          IsUserVisible.Delete(xact, rows);
      });
    }
  }

  public class UNameConfigTests
  {
    [Fact]
    public void AssertionsAddRowsOncePerTypeAndRetractionsRemoveThem()
    {
      Symbol tag = new Symbol("ULocationIntegration::Tag"), bay = new Symbol("UTagOperations::TagType");
      var server = new Schema(false);
      server.ConnectAsServer(new ConfigService(), false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        Assert.True(client.assert_unique_name(tag));
        // A second assert for the same type is refused at commit and answers false.
        Assert.False(client.assert_unique_name(tag));
        Assert.True(client.assert_user_visible(tag, "Tag"));
        Assert.True(client.assert_user_visible(bay, "Bay"));
        // A new visible name for bay is refused as well, so its row keeps "Bay".
        Assert.False(client.assert_user_visible(bay, "Parking bay"));
        using (ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Equal(new[] { tag }, HasUniqueName.type_(xact).Select(row => row.type_));
          // Rows follow type_ order, and "ULocationIntegration::Tag" sorts before
          // "UTagOperations::TagType".
          Assert.Equal(new[] { "Tag", "Bay" }, IsUserVisible.type_(xact).Select(row => row.visible_name_));
          Assert.Equal("Bay", IsUserVisible.type_(xact, bay).Single().visible_name_);
        }
        // Retracting the unique name leaves Tag's visible-name row in place. After bay's removal
        // it is the only IsUserVisible row.
        client.retract_unique_name(tag);
        Assert.True(client.retract_user_visible(bay));
        using (ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Empty(HasUniqueName.type_(xact, tag));
          Assert.Equal(new[] { tag }, IsUserVisible.type_(xact).Select(row => row.type_));
        }
      }
    }
  }
}
