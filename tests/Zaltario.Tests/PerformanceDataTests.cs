/*
 * A test service stores one Performance row per cell. A test sends rows through a client connected
 * with a cell's id and reads them back. Three rows go out, two of them for the same cell, so the
 * later value must replace the earlier one.
 */
using System;
using System.Linq;
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocation;
using Zaltario.ULocation.PerformanceData;

namespace Zaltario.Tests
{
  /// <summary>
  /// Keeps one Performance row per cell.
  /// </summary>
  class PerformanceService : Server
  {
    public override void set_performance(Schema schema, Performance.RowType performance)
    {
      using (WriteTransaction xact = schema.WriteTransaction())
      {
        ICursor<Performance.RowType> current = Performance.cell_(xact, performance.cell_);
        // The cursor selects the rows for the incoming row's cell. Each row found is replaced at
        // the cursor; if none is found, the row is inserted. Either way a cell keeps a single row.
        bool found = false;
        foreach (Performance.RowType old in current)
        {
          Performance.Update(xact, current, performance);
          found = true;
        }
        if (!found)
          Performance.Insert(xact, performance);
        xact.Commit();
      }
    }
  }

  public class PerformanceDataTests
  {
    static Performance.RowType Row(Cell cell, int objects)
    {
      return new Performance.RowType(cell, TimeSpan.FromMilliseconds(20), TimeSpan.FromMilliseconds(90), 12.5, 3.25, objects, 7);
    }

    [Fact]
    public void PerformanceSentByACellBoundClientReachesItsTable()
    {
      Cell cell = new Cell(true), other = new Cell(true);
      var server = new Schema(false);
      // The server is given the cell, and the client then connects using that cell's id as text.
      server.ConnectAsServer(new PerformanceService(), false, 1, 0, cell);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient(cell.Id.ToString());
        client.set_performance(Row(cell, 40));
        client.set_performance(Row(other, 5));
        client.set_performance(Row(cell, 41));
        // The set_performance calls return nothing to check, so the test polls: two rows in all,
        // and 41 has replaced 40 for cell.
        Serving.Eventually(() =>
        {
          using (ReadTransaction xact = client.ReadTransaction())
            return Performance.cell_(xact).Count() == 2 && Performance.cell_(xact, cell).Single().number_of_objects_ == 41;
        });
        // The row for other is compared whole, so all seven values must come back unchanged.
        using (ReadTransaction xact = client.ReadTransaction())
          Assert.Equal(Row(other, 5), Performance.cell_(xact, other).Single());
      }
    }
  }
}
