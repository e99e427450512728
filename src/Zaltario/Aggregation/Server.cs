namespace Zaltario.Aggregation
{
namespace Aggregated
{
/// <summary>
/// An Aggregated service: derive from this, implement each operation, and pass it to
/// Schema.ConnectAsServer.
/// </summary>
public abstract class Server
{
public abstract void locate_objects(Schema schema, System.Collections.Generic.List<Zaltario.ULocation.LocationEvent> events);
}
}
}
