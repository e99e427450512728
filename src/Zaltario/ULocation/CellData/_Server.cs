/*
 * Receives decoded operation names on the server side and runs the matching method of the
 * ULocation.CellData.Server implementation. It reads arguments in the order Schema's client
 * methods write them and writes results back in the order those methods read them. Before each
 * upcall, the caller's invocation data, tagged with the operation symbol, is stored on the shared
 * Schema so the implementation can read it. Any exception from the upcall is rethrown as
 * UpcallException.
 */
using System;
using System.Collections.Generic;
using UNET;
using UNET.TES;
using UNET.Marshalling;

using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.ULocation.CellData
{
/// <summary>
/// Built by Schema.ConnectAsServer. Both constructors take the multicast assignment from the
/// service name, and the second also passes the cell to the base server.
/// </summary>
class _Server : UNET.TES.Server
{
private Schema _schema;
private ULocation.CellData.Server _server;
internal _Server(Schema _zd, ULocation.CellData.Server _zs, string service_name) : base(_zd._zd, MulticastAssignment.AssignMcast(service_name), service_name, "ULocation", "CellData", 0, true)
{
_schema = _zd;
_server = _zs;
}

internal _Server(Schema _zd, ULocation.CellData.Server _zs, string service_name, UCell.Cell cell) : base(_zd._zd, MulticastAssignment.AssignMcast(service_name), cell, service_name, "ULocation", "CellData", 0, true)
{
_schema = _zd;
_server = _zs;
}

/// <summary>
/// Inside each case, arguments are read first and invocation data last, matching the stream the
/// client writes.
/// </summary>
public override bool
Execute(Symbol _op, UBinaryReader _source, UBinaryWriter _sink)
{
switch (_op.ToString()) {
case "ULocation::CellData::apply_event": {
ULocation.LocationEvent evt;
TalreLio.Zaltario.ULocation.LocationEvent ___evt = new TalreLio.Zaltario.ULocation.LocationEvent();
___evt.Unmarshall(_source, out evt);
bool __result_;
TalreLio.System.Boolean ____result_ = new TalreLio.System.Boolean();
InvocationData _invd;
TalreLio.Zaltario.UBase.InvocationData __invd = new TalreLio.Zaltario.UBase.InvocationData();
__invd.Unmarshall(_source, out _invd);
// Operation is set from _op, so the stored invocation data names this call. The value stays on the
// schema after the call returns, until the next call replaces it.
_invd.Operation = _op;
_schema.InvocationData = _invd;
try {
__result_ = _server.apply_event(_schema, evt);
} catch (Exception __e) {
// The implementation's exception is kept as the inner exception.
throw new UpcallException("Server upcall of apply_event failed", __e);
}
____result_.Marshall(_sink, ref __result_);
return true;
}
case "ULocation::CellData::apply_events": {
List<ULocation.LocationEvent> events;
TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent> ___events = new TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent>();
___events.Unmarshall(_source, out events);
bool __result_;
TalreLio.System.Boolean ____result_ = new TalreLio.System.Boolean();
InvocationData _invd;
TalreLio.Zaltario.UBase.InvocationData __invd = new TalreLio.Zaltario.UBase.InvocationData();
__invd.Unmarshall(_source, out _invd);
_invd.Operation = _op;
_schema.InvocationData = _invd;
try {
__result_ = _server.apply_events(_schema, events);
} catch (Exception __e) {
throw new UpcallException("Server upcall of apply_events failed", __e);
}
____result_.Marshall(_sink, ref __result_);
return true;
}
case "ULocation::CellData::object_is_going": {
UObject obj;
TalreLio.Zaltario.UBase.UObject ___obj = new TalreLio.Zaltario.UBase.UObject();
___obj.Unmarshall(_source, out obj);
TimeSpan expiry;
TalreLio.System.TimeSpan ___expiry = new TalreLio.System.TimeSpan();
___expiry.Unmarshall(_source, out expiry);
bool __result_;
TalreLio.System.Boolean ____result_ = new TalreLio.System.Boolean();
InvocationData _invd;
TalreLio.Zaltario.UBase.InvocationData __invd = new TalreLio.Zaltario.UBase.InvocationData();
__invd.Unmarshall(_source, out _invd);
_invd.Operation = _op;
_schema.InvocationData = _invd;
try {
__result_ = _server.object_is_going(_schema, obj, expiry);
} catch (Exception __e) {
throw new UpcallException("Server upcall of object_is_going failed", __e);
}
____result_.Marshall(_sink, ref __result_);
return true;
}
case "ULocation::CellData::get_object": {
UObject obj;
TalreLio.Zaltario.UBase.UObject ___obj = new TalreLio.Zaltario.UBase.UObject();
___obj.Unmarshall(_source, out obj);
ULocation.CellData.Location.RowType loc;
TalreLio.Zaltario.ULocation.CellData.Location.RowType ___loc = new TalreLio.Zaltario.ULocation.CellData.Location.RowType();
bool __result_;
TalreLio.System.Boolean ____result_ = new TalreLio.System.Boolean();
InvocationData _invd;
TalreLio.Zaltario.UBase.InvocationData __invd = new TalreLio.Zaltario.UBase.InvocationData();
__invd.Unmarshall(_source, out _invd);
_invd.Operation = _op;
_schema.InvocationData = _invd;
try {
__result_ = _server.get_object(_schema, obj, out loc);
} catch (Exception __e) {
throw new UpcallException("Server upcall of get_object failed", __e);
}
// loc is written before the result, the order in which Schema.get_object reads them.
___loc.Marshall(_sink, ref loc);
____result_.Marshall(_sink, ref __result_);
return true;
}
// No reply is written here, matching the client side, which reads none.
case "ULocation::CellData::locate_objects": {
List<ULocation.LocationEvent> events;
TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent> ___events = new TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent>();
___events.Unmarshall(_source, out events);
InvocationData _invd;
TalreLio.Zaltario.UBase.InvocationData __invd = new TalreLio.Zaltario.UBase.InvocationData();
__invd.Unmarshall(_source, out _invd);
_invd.Operation = _op;
_schema.InvocationData = _invd;
try {
_server.locate_objects(_schema, events);
} catch (Exception __e) {
throw new UpcallException("Server upcall of locate_objects failed", __e);
}
return true;
}
}
// Returning false tells the base server that the name matched no case.
return false;
}
}
}
