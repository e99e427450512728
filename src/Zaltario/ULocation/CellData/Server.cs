using System;
using System.Collections.Generic;
using Zaltario.UBase;

namespace Zaltario.ULocation.CellData
{
/// <summary>
/// A CellData service: derive from this, implement each operation, and pass it to
/// Schema.ConnectAsServer. Each operation gets the serving schema, whose InvocationData names the
/// call.
/// </summary>
public abstract class Server
{
public abstract bool apply_event(Schema schema, LocationEvent evt);
public abstract bool apply_events(Schema schema, List<LocationEvent> events);
public abstract bool object_is_going(Schema schema, UObject obj, TimeSpan expiry);
public abstract bool get_object(Schema schema, UObject obj, out Location.RowType loc);
public abstract void locate_objects(Schema schema, List<LocationEvent> events);
}
}
