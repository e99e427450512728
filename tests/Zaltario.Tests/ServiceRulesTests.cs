/*
 * Tests runtime rules using the CellData location service. Rows a persistent server wrote are
 * still there after a new server starts on the same folder. A refused, rolled back or uncommitted
 * write changes nothing. Calls with no server or to a failing service throw ClientException. A
 * client connected twice sees each commit once. ReadTransaction needs a connected schema. Row
 * builds a Location row, Seconds reads the rows' time seconds through the time_ index, and Write
 * commits one set of changes.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocation;
using Zaltario.ULocation.CellData;

namespace Zaltario.Tests
{
  /// <summary>
  /// Its apply_event always throws. The test later finds that exception as the inner exception of
  /// an UpcallException caught by Serving's dispatch loop.
  /// </summary>
  class FailingService : CellDataService
  {
    public override bool apply_event(Schema schema, LocationEvent evt) { throw new ArgumentException("no room"); }
  }

  public class ServiceRulesTests
  {
    static Location.RowType Row(UObject obj, int seconds)
    {
      // Object, position, time and accuracy are taken from the event that CellDataTests builds for
      // the object and second.
      LocationEvent evt = CellDataTests.Event(obj, seconds);
      return new Location.RowType(evt.object_, evt.position_, evt.time_, evt.accuracy_);
    }

    static int[] Seconds(Schema schema)
    {
      using (ReadTransaction xact = schema.ReadTransaction())
        return Location.time_(xact).Select(row => row.time_.Second).ToArray();
    }

    static void Write(Schema schema, Action<WriteTransaction> changes)
    {
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        // Commit runs only after changes returns. If changes throws, or Commit itself throws, the
        // transaction is disposed without a commit.
        changes(xact);
        xact.Commit();
      }
    }

    [Fact]
    public void PersistentServiceKeepsItsRowsAcrossARestart()
    {
      // A fresh folder is made for each run, so the first server starts from nothing.
      string folder = Path.Combine(Path.GetTempPath(), "zaltario-tests-" + Guid.NewGuid());
      Environment.SetEnvironmentVariable("unet_persistence_folder", folder);
      try
      {
        using (var server = new Schema(false))
        {
          // Both servers pass true here, and the test relies on that to find Tag1's row after the
          // first schema has been disposed.
          server.ConnectAsServer(new CellDataService(), true, 1, 0);
          Write(server, xact => Location.Insert(xact, Row(CellDataTests.Tag1, 1)));
        }
        using (var server = new Schema(false))
        {
          server.ConnectAsServer(new CellDataService(), true, 1, 0);
          Write(server, xact => Location.Insert(xact, Row(CellDataTests.Tag2, 2)));
          // Seconds 1 and 2 are both read back, so the first server's row was loaded again.
          Assert.Equal(new[] { 1, 2 }, Seconds(server));
        }
      }
      finally
      {
        // The variable is cleared before the folder is deleted, so later schemas do not point at a
        // folder that is gone.
        Environment.SetEnvironmentVariable("unet_persistence_folder", null);
        Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void RefusedRolledBackOrUncommittedChangesLeaveTablesAlone()
    {
      using (var server = new Schema(false))
      {
        server.ConnectAsServer(new CellDataService(), false, 1, 0);
        Write(server, xact => Location.Insert(xact, Row(CellDataTests.Tag1, 1)));
        // The object index is a key: a second row for the object refuses the whole commit.
        Assert.Throws<InvalidOperationException>(() => Write(server, xact =>
        {
          Location.Insert(xact, Row(CellDataTests.Tag2, 2));
          Location.Insert(xact, Row(CellDataTests.Tag1, 3));
        }));
        Write(server, xact =>
        {
          Location.Insert(xact, Row(CellDataTests.Tag2, 4));
          // Write still calls Commit after the rollback, yet the row for second 4 is not kept.
          xact.Rollback();
        });
        // Disposed without Commit, so the row for second 5 is dropped.
        using (WriteTransaction xact = server.WriteTransaction())
          Location.Insert(xact, Row(CellDataTests.Tag2, 5));
        // Only the first write, second 1, survives.
        Assert.Equal(new[] { 1 }, Seconds(server));
      }
    }

    [Fact]
    public void CallsWithNoServiceOrAFailingOneThrowClientException()
    {
      using (var client = new Schema(false))
      {
        bool established = false, invalid = false;
        client.AddEstablishHandler(() => established = true);
        client.AddInvalidHandler(() => invalid = true);
        // No server is running yet, so the establish handler does not run and the call throws
        // ClientException.
        client.ConnectAsClient();
        Assert.False(established);
        Assert.Throws<ClientException>(() => client.apply_event(CellDataTests.Event(CellDataTests.Tag1, 1)));

        var server = new Schema(false);
        server.ConnectAsServer(new FailingService(), false, 1, 0);
        var serving = new Serving(server, server.Dispatch);
        using (serving)
        {
          client.ConnectAsClient();
          Assert.True(established);
          Assert.Throws<ClientException>(() => client.apply_event(CellDataTests.Event(CellDataTests.Tag1, 1)));
          // The failure happens on the server's dispatch thread, so the test waits for Serving to
          // record it. The lock is the same one Loop takes when it adds a failure.
          Serving.Eventually(() => { lock (serving.Failures) return serving.Failures.Count == 1; });
          Assert.IsType<ArgumentException>(serving.Failures[0].InnerException);
          Location.RowType loc;
          // The failed call left no location for Tag1.
          Assert.False(client.get_object(CellDataTests.Tag1, out loc));
        }
        // Disposing serving stopped the server schema, and by then the client's invalid handler
        // has run.
        Assert.True(invalid);
      }
    }

    [Fact]
    public void AClientConnectedTwiceGetsEachCommitOnce()
    {
      using (var client = new Schema(false))
      {
        var server = new Schema(false);
        server.ConnectAsServer(new CellDataService(), false, 1, 0);
        using (new Serving(server, server.Dispatch))
        {
          client.ConnectAsClient();
          // The same schema connects a second time, yet the commit still shows up as a single row
          // with second 1.
          client.ConnectAsClient();
          Assert.True(client.apply_event(CellDataTests.Event(CellDataTests.Tag1, 1)));
          Assert.Equal(new[] { 1 }, Seconds(client));
        }
      }
    }

    [Fact]
    public void ReadTransactionNeedsAConnectedSchemaWithData()
    {
      using (var disconnected = new Schema(false))
      using (var dataless = new Schema(true))
      {
        Assert.Throws<ClientException>(() => disconnected.ReadTransaction());
        Assert.Throws<ClientException>(() => dataless.ReadTransaction());
        // For the schema built with true, ReadTransaction throws but WriteTransaction returns
        // null.
        Assert.Null(dataless.WriteTransaction());
        // The override lets the disconnected schema open a read transaction anyway, and that
        // transaction sees an empty Location table.
        disconnected.ReadTransactionPreconditionOverride = true;
        Assert.Empty(Location.object_(disconnected.ReadTransaction()));
      }
    }
  }
}
