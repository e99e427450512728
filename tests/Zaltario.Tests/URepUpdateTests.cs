/*
 * Checks that model calls carry both the bool result and the out list of faults from ModelService
 * back to the client, and that the service logs the calls in the order sent.
 */
using System.Collections.Generic;
using Xunit;
using Zaltario.UBase;
using Zaltario.URep;
using Zaltario.URep.Update;

namespace Zaltario.Tests
{
  /// <summary>
  /// Accepts any model name but "broken"; has no models to remove.
  /// </summary>
  class ModelService : Server
  {
    public readonly List<string> Calls = new List<string>();

    /// <summary>
    /// Logs the call and accepts every model, with an empty fault list.
    /// </summary>
    public override bool set_object_model_by_name(Schema schema, UObject obj, Symbol new_model, string name, out List<string> faults)
    {
      Calls.Add("set " + obj + " " + new_model + " " + name);
      faults = new List<string>();
      return true;
    }

    /// <summary>
    /// Logs the call and always refuses, returning two faults that the test expects back in the
    /// same order.
    /// </summary>
    public override bool remove_object_model(Schema schema, UObject obj, Symbol old_model, out List<string> faults)
    {
      Calls.Add("remove " + obj + " " + old_model);
      faults = new List<string> { "no " + old_model + " model", "nothing removed" };
      return false;
    }
  }

  public class URepUpdateTests
  {
    [Fact]
    public void ModelCallsReturnTheResultAndTheFaults()
    {
      var service = new ModelService();
      var server = new Schema(false);
      server.ConnectAsServer(service, false, 1, 0);
      using (new Serving(server, server.Dispatch))
      using (var client = new Schema(false))
      {
        client.ConnectAsClient();
        UObject drawing = new Model2D(true);
        List<string> faults;
        Assert.True(client.set_object_model_by_name(drawing, new Symbol("URep::Model2D"), "floor plan", out faults));
        Assert.Empty(faults);
        Assert.False(client.remove_object_model(drawing, new Symbol("URep::LODModel"), out faults));
        Assert.Equal(new[] { "no URep::LODModel model", "nothing removed" }, faults);
        // Each log entry embeds the object's string form, so the test builds the expected entries
        // from the same drawing instance.
        Assert.Equal(new[] { "set " + drawing + " URep::Model2D floor plan", "remove " + drawing + " URep::LODModel" }, service.Calls);
      }
    }
  }
}
