/*
 * Runs two tag services behind client Schemas: ManagementService upserts one Properties row per
 * tag for the activity, battery and battery-time calls, and TagTypesService writes TagTypes and
 * TagHasType rows whose commits the schema can refuse. Each test sends calls through the client,
 * checks the service's call log or recorded prototype, and reads the rows back in a client read
 * transaction. The second test expects the schema to demand a TagTypes row for every type that a
 * TagHasType row names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.UTagOperations;
using Management = Zaltario.UTagOperations.Management;
using TagTypes = Zaltario.UTagOperations.TagTypes;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps one Properties row per tag, stamped with the time of each change.
  /// </summary>
  class ManagementService : Management.Server
  {
    public readonly List<string> Calls = new List<string>();

    /// <summary>
    /// Applies change to each existing row for the tag, updating through the cursor; with none
    /// found it inserts change applied to a fresh row holding only the tag, so fields written by
    /// other calls survive. E.g. set_battery(7) after set_activity(7) updates that row and leaves
    /// activity_ "moving".
    /// </summary>
    static void Set(Management.Schema schema, ulong tag, Func<Management.Properties.RowType, Management.Properties.RowType> change)
    {
      using (Management.WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<Management.Properties.RowType> current = Management.Properties.tag_(xact, tag);
        bool found = false;
        foreach (Management.Properties.RowType row in current)
        {
          Management.Properties.Update(xact, current, change(row));
          found = true;
        }
        if (!found)
          Management.Properties.Insert(xact, change(new Management.Properties.RowType { tag_ = tag }));
        xact.Commit();
      }
    }

    public override void battery_replaced(Management.Schema schema, ulong tag)
    {
      Calls.Add("battery_replaced " + tag);
      // Stamps CellDataTests.T0, the same value the test compares against.
      Set(schema, tag, row => { row.last_battery_update_time_ = CellDataTests.T0; return row; });
    }

    public override void set_activity(Management.Schema schema, ulong tag, Symbol status)
    {
      Calls.Add("set_activity " + tag + " " + status);
      Set(schema, tag, row => { row.activity_ = status; return row; });
    }

    /// <summary>
    /// changed only reaches the call log; the row gets just the status.
    /// </summary>
    public override void set_battery(Management.Schema schema, ulong tag, bool changed, Symbol status)
    {
      Calls.Add("set_battery " + tag + " " + changed + " " + status);
      Set(schema, tag, row => { row.battery_ = status; return row; });
    }
  }

  /// <summary>
  /// Keeps the TagTypes and TagHasType rows; a refused delete answers false, while a refused tag
  /// type fails the call.
  /// </summary>
  class TagTypesService : TagTypes.Server
  {
    public TagType Prototype;

    /// <summary>
    /// Deletes each row the cursor yields through the cursor, using the table's own Delete passed
    /// in; committing is left to the caller.
    /// </summary>
    static void Delete<T>(TagTypes.WriteTransaction xact, ICursor<T> rows, Action<TagTypes.WriteTransaction, ICursor<T>> delete)
    {
      foreach (T row in rows)
        delete(xact, rows);
    }

    /// <summary>
    /// Records the last prototype seen so the test can check it reached the server, and always
    /// answers true.
    /// </summary>
    public override bool assert_type_name(TagTypes.Schema schema, TagType type, TagType prototype, string name)
    {
      Prototype = prototype;
      using (TagTypes.WriteTransaction xact = schema.WriteTransaction())
      {
        TagTypes.TagTypes.Insert(xact, new TagTypes.TagTypes.RowType(type, name));
        xact.Commit();
      }
      return true;
    }

    public override bool delete_type(TagTypes.Schema schema, TagType type)
    {
      using (TagTypes.WriteTransaction xact = schema.WriteTransaction())
      {
        Delete(xact, TagTypes.TagTypes.type_(xact, type), TagTypes.TagTypes.Delete);
        // The refusal shows at Commit: while TagHasType rows still name the type, the test expects
        // InvalidOperationException here, which becomes false.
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

    /// <summary>
    /// Nothing catches a refused commit here, so the whole call fails and the client sees
    /// ClientException.
    /// </summary>
    public override void assert_tag_type(TagTypes.Schema schema, ulong tag, TagType type)
    {
      using (TagTypes.WriteTransaction xact = schema.WriteTransaction())
      {
        TagTypes.TagHasType.Insert(xact, new TagTypes.TagHasType.RowType(tag, type));
        xact.Commit();
      }
    }

    public override void retract_tag_type(TagTypes.Schema schema, ulong tag)
    {
      using (TagTypes.WriteTransaction xact = schema.WriteTransaction())
      {
        Delete(xact, TagTypes.TagHasType.tag_(xact, tag), TagTypes.TagHasType.Delete);
        xact.Commit();
      }
    }
  }

  public class UTagOperationsTests
  {
    [Fact]
    public void ManagementCallsUpdateEachTagsProperties()
    {
      var service = new ManagementService();
      var server = new Management.Schema(false);
      server.ConnectAsServer(service, false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Management.Schema(false))
      {
        client.ConnectAsClient();
        client.set_activity(7, new Symbol("moving"));
        // Finds tag 7's row from the line above and updates it, so both statuses end up on one
        // row.
        client.set_battery(7, true, new Symbol("low"));
        client.battery_replaced(8);
        Assert.Equal(new[] { "set_activity 7 moving", "set_battery 7 True low", "battery_replaced 8" }, service.Calls);
        using (Management.ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Equal(new ulong[] { 7, 8 }, Management.Properties.tag_(xact).Select(row => row.tag_));
          Management.Properties.RowType tag7 = Management.Properties.tag_(xact, 7).Single();
          Assert.Equal(new Symbol("moving"), tag7.activity_);
          Assert.Equal(new Symbol("low"), tag7.battery_);
          Assert.Equal(CellDataTests.T0, Management.Properties.tag_(xact, 8).Single().last_battery_update_time_);
        }
      }
    }

    [Fact]
    public void TagTypesKeepEveryTagsTypeDefined()
    {
      TagType badge = new TagType(true), asset = new TagType(true), spare = new TagType(true);
      var service = new TagTypesService();
      var server = new TagTypes.Schema(false);
      server.ConnectAsServer(service, false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new TagTypes.Schema(false))
      {
        client.ConnectAsClient();
        // The second call passes badge as prototype, and service.Prototype keeps that last value.
        Assert.True(client.assert_type_name(badge, new TagType(), "badge"));
        Assert.True(client.assert_type_name(asset, badge, "asset"));
        Assert.Equal(badge, service.Prototype);
        client.assert_tag_type(1, badge);
        client.assert_tag_type(2, asset);
        client.assert_tag_type(3, asset);
        // A tag cannot take a type that has no TagTypes row.
        Assert.Throws<ClientException>(() => client.assert_tag_type(4, spare));
        // A type that tags still have cannot be deleted.
        Assert.False(client.delete_type(badge));

        using (TagTypes.ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Equal("asset", TagTypes.TagTypes.type_(xact, asset).Single().name_);
          Assert.Equal(new[] { "asset", "badge" }, TagTypes.TagTypes.name_(xact).Select(row => row.name_));
          Assert.Equal(badge, TagTypes.TagTypes.name_(xact, "badge").Single().type_);
          // spare never got a row, so only badge and asset are counted.
          Assert.Equal(2, TagTypes.TagTypes.type_(xact).Count());
          // Tag 4's failed call left no row.
          Assert.Equal(new ulong[] { 1, 2, 3 }, TagTypes.TagHasType.tag_(xact).Select(row => row.tag_));
          Assert.Equal(asset, TagTypes.TagHasType.tag_(xact, 3).Single().type_);
          Assert.Equal(new ulong[] { 2, 3 }, TagTypes.TagHasType.type_(xact, asset).Select(row => row.tag_));
          Assert.Equal(3, TagTypes.TagHasType.type_(xact).Count());
        }

        // Removes badge's only remaining tag, so the repeated delete now commits.
        client.retract_tag_type(1);
        Assert.True(client.delete_type(badge));
        using (TagTypes.ReadTransaction xact = client.ReadTransaction())
        {
          Assert.Empty(TagTypes.TagTypes.type_(xact, badge));
          Assert.Empty(TagTypes.TagHasType.tag_(xact, 1));
        }
      }
    }
  }
}
