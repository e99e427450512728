/*
 * Runs the object-naming calls end to end: each client Schema call is dispatched by Serving to
 * NamingService, which reads and writes ObjectName rows on the server. Every service method opens
 * its own transaction, so compound calls such as set_object_name commit in steps. The test reads
 * the rows back through the client, both through the service's queries and straight from the name_
 * and object_name_ indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocationIntegration;
using Zaltario.UName.Naming;
using Zaltario.UTagOperations;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps ObjectName rows; the try_ forms refuse a name another object holds.
  /// </summary>
  class NamingService : Server
  {
    /// <summary>
    /// Deletes every row the cursor yields through the cursor itself and commits once; an empty
    /// cursor still commits and changes nothing.
    /// </summary>
    static void Delete(Schema schema, Func<ReadTransaction, ICursor<ObjectName.RowType>> rows)
    {
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<ObjectName.RowType> cursor = rows(xact);
        foreach (ObjectName.RowType row in cursor)
          ObjectName.Delete(xact, cursor);
        xact.Commit();
      }
    }

    /// <summary>
    /// Copies the query into a SortedSet inside a read transaction, so results come back sorted
    /// with duplicates dropped, e.g. an object with two names matching one pattern appears once.
    /// </summary>
    static SortedSet<T> Read<T>(Schema schema, Func<ReadTransaction, IEnumerable<T>> read)
    {
      using (ReadTransaction xact = schema.ReadTransaction())
        return new SortedSet<T>(read(xact));
    }

    public override void insert_object_name(Schema schema, UObject obj, string name)
    {
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ObjectName.Insert(xact, new ObjectName.RowType(obj, name));
        xact.Commit();
      }
    }

    /// <summary>
    /// Any holder of the name refuses the call, obj included, so repeating an existing pair also
    /// returns false; the check and the insert run in separate transactions.
    /// </summary>
    public override bool try_insert_object_name(Schema schema, UObject obj, string name)
    {
      if (get_objects(schema, name).Count > 0)
        return false;
      insert_object_name(schema, obj, name);
      return true;
    }

    /// <summary>
    /// Drops every name obj has before adding the new one, e.g. gate1 goes from "north gate" to
    /// just "main gate".
    /// </summary>
    public override void set_object_name(Schema schema, UObject obj, string name)
    {
      remove_object(schema, obj);
      insert_object_name(schema, obj, name);
    }

    /// <summary>
    /// Unlike try_insert_object_name, obj already holding the name is no clash; only another holder
    /// refuses it.
    /// </summary>
    public override bool try_set_object_name(Schema schema, UObject obj, string name)
    {
      if (get_objects(schema, name).Any(other => other != obj))
        return false;
      set_object_name(schema, obj, name);
      return true;
    }

    /// <summary>
    /// Renames each pair in key order and answers true in every case.
    /// </summary>
    public override bool set_object_names(Schema schema, SortedDictionary<UObject, string> assignments)
    {
      foreach (KeyValuePair<UObject, string> assignment in assignments)
        set_object_name(schema, assignment.Key, assignment.Value);
      return true;
    }

    public override void remove_object_name(Schema schema, UObject obj, string name) { Delete(schema, xact => ObjectName.object_name_(xact, obj, name)); }
    public override void remove_object(Schema schema, UObject obj) { Delete(schema, xact => ObjectName.object_name_(xact, obj)); }
    public override void remove_name(Schema schema, string name) { Delete(schema, xact => ObjectName.name_(xact, name)); }

    public override void remove_objects(Schema schema, SortedSet<UObject> objects)
    {
      foreach (UObject obj in objects)
        remove_object(schema, obj);
    }

    public override SortedSet<UObject> get_objects(Schema schema, string name)
    {
      return Read(schema, xact => ObjectName.name_(xact, name).Select(row => row.object_));
    }

    /// <summary>
    /// Tests every name against the pattern; an empty pattern matches all names, which the test
    /// uses to list every named object.
    /// </summary>
    public override SortedSet<UObject> match_objects(Schema schema, string regexp)
    {
      return Read(schema, xact => ObjectName.name_(xact).Where(row => Regex.IsMatch(row.name_, regexp)).Select(row => row.object_));
    }

    public override SortedSet<string> get_names(Schema schema, UObject obj)
    {
      return Read(schema, xact => ObjectName.object_name_(xact, obj).Select(row => row.name_));
    }

    /// <summary>
    /// Skips objects whose DynamicType differs from type; gate1 is passed under the TagType symbol
    /// and keeps "gate one".
    /// </summary>
    public override void set_type_names(Schema schema, Symbol type, SortedDictionary<UObject, string> assignments)
    {
      foreach (KeyValuePair<UObject, string> assignment in assignments)
        if (assignment.Key.DynamicType == type)
          set_object_name(schema, assignment.Key, assignment.Value);
    }
  }

  public class UNameNamingTests
  {
    [Fact]
    public void ClientNamesObjectsAndReadsTheNames()
    {
      // gate1 and gate2 are Tag objects and bay a TagType, so only bay qualifies in set_type_names
      // below.
      UObject gate1 = new Tag(1), gate2 = new Tag(2), bay = new TagType(true);
      var server = new Schema(false);
      server.ConnectAsServer(new NamingService(), false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        client.insert_object_name(gate1, "north gate");
        Assert.False(client.try_insert_object_name(gate2, "north gate"));
        Assert.True(client.try_insert_object_name(gate2, "south gate"));
        // Also drops "north gate", so the next try_set finds gate1 holding "main gate" and refuses
        // gate2.
        client.set_object_name(gate1, "main gate");
        Assert.False(client.try_set_object_name(gate2, "main gate"));
        Assert.True(client.set_object_names(new SortedDictionary<UObject, string> { { gate1, "gate one" }, { gate2, "gate two" } }));
        client.set_type_names(new Symbol("UTagOperations::TagType"), new SortedDictionary<UObject, string> { { bay, "bay" }, { gate1, "not a type" } });

        Assert.Equal(new[] { gate1 }, client.get_objects("gate one"));
        Assert.Equal(new[] { gate1, gate2 }, client.match_objects("^gate"));
        Assert.Equal(new[] { "gate one" }, client.get_names(gate1));
        using (ReadTransaction xact = client.ReadTransaction())
        {
          // object_name_ yields rows in the order gate1, gate2, bay, while name_ sorts them by
          // name.
          Assert.Equal(new[] { "gate one", "gate two", "bay" }, ObjectName.object_name_(xact).Select(row => row.name_));
          Assert.Equal(new[] { "bay", "gate one", "gate two" }, ObjectName.name_(xact).Select(row => row.name_));
          Assert.Equal(gate2, ObjectName.name_(xact, "gate two").Single().object_);
          Assert.Equal(gate1, ObjectName.object_name_(xact, gate1).Single().object_);
          Assert.Single(ObjectName.object_name_(xact, bay, "bay"));
          Assert.Empty(ObjectName.object_name_(xact, bay, "gate one"));
        }

        // gate1 now holds two names; removing one pair leaves "first", and remove_name then clears
        // gate1 entirely.
        client.insert_object_name(gate1, "first");
        client.remove_object_name(gate1, "gate one");
        Assert.Equal(new[] { "first" }, client.get_names(gate1));
        client.remove_name("first");
        client.remove_object(gate2);
        // Only bay is still named, since gate1 and gate2 lost all their rows above.
        Assert.Equal(new[] { bay }, client.match_objects(""));
        client.remove_objects(new SortedSet<UObject> { bay });
        Assert.Empty(client.match_objects(""));
      }
    }
  }
}
