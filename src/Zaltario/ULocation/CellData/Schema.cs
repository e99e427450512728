/*
 * Binds the ULocation CellData service to a UNET.TES schema that holds a Location table and a
 * Handover table. One process uses it either as a client that calls the service's remote
 * procedures or as the server that hosts them. The constructor builds the tables, and their
 * indexes unless the schema is dataless, before any connection exists. A caller then picks
 * ConnectAsClient or ConnectAsServer, and Disconnect or Dispose releases whichever was made. Reads
 * and writes go through ReadTransaction and WriteTransaction objects, which the static Location
 * helpers pair with the schema's table and index fields, while each remote call writes the
 * operation name, its arguments and invocation data into one stream and reads the reply in the
 * order the server writes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UNET;
using UNET.TES;
using UNET.Marshalling;

using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.ULocation.CellData
{
/// <summary>
/// Holds one UNET.TES schema, at most one client and one server connection, and the table and index
/// objects that the Location helpers reach through a transaction's _zd field.
/// </summary>
public class Schema : IConvertibleSchema, IDisposable
{
public Schema(bool dataless)
{
// Converters gathered here are handed to persistence only when ConnectAsServer runs with
// persistent set, so AddConverter must be called before that.
_converters = new List<SchemaConverter>();
_zd = new global::UNET.TES.Schema(dataless);
Inheritance.Assert("ULocation::Cell", "UBase::Object");
Inheritance.Assert("ULocation::Cell", "UCell::Cell");
Inheritance.Assert("ULocation::FallbackObject", "UBase::Object");
Inheritance.Globalise();
// Each Location row is marshalled by the TalreLio row type and stored under a ulong key through
// the dictionary marshaller.
_table_Location = new Table<Location.RowType>(_zd, new TalreLio.Zaltario.ULocation.CellData.Location.RowType(), new DictionaryMarshaller<ulong, TalreLio.System.UInt64, Location.RowType, TalreLio.Zaltario.ULocation.CellData.Location.RowType>());
// On a dataless schema this and the other index fields stay null. Stored rows are keyed with
// prefix value 2, while the cursor bounds in Location use 1 and 3.
if (!dataless)
_index_table_Location_object_ = new Index<Location.RowType, Location.___lop_key_object_>(_table_Location, delegate(Location.RowType _x) { return new Location.___lop_key_object_(_x.object_, 2); }, new Location.___lop_cmp_object_());
if (!dataless)
_index_table_Location_time_ = new Index<Location.RowType, Location.___lop_key_time_>(_table_Location, delegate(Location.RowType _x) { return new Location.___lop_key_time_(_x.time_, 2); }, new Location.___lop_cmp_time_());
_table_Handover = new Table<Handover.RowType>(_zd, new TalreLio.Zaltario.ULocation.CellData.Handover.RowType(), new DictionaryMarshaller<ulong, TalreLio.System.UInt64, Handover.RowType, TalreLio.Zaltario.ULocation.CellData.Handover.RowType>());
if (!dataless)
_index_table_Handover_object_ = new Index<Handover.RowType, Handover.___lop_key_object_>(_table_Handover, delegate(Handover.RowType _x) { return new Handover.___lop_key_object_(_x.object_, 2); }, new Handover.___lop_cmp_object_());
}
internal global::UNET.TES.Schema _zd;
internal global::UNET.TES.Client _zc;
private global::UNET.TES.Persistent _zp;
private List<SchemaConverter> _converters;
private _Server _zs;
private bool _rxpo = false;
private InvocationData _invd;
/// <summary>
/// When true, ReadTransaction skips both its dataless check and its disconnected check.
/// </summary>
public bool ReadTransactionPreconditionOverride { set { _rxpo = value; } get { return _rxpo; } }

internal Table<Location.RowType> _table_Location;
internal Index<Location.RowType, Location.___lop_key_object_> _index_table_Location_object_;
internal Index<Location.RowType, Location.___lop_key_time_> _index_table_Location_time_;
internal Table<Handover.RowType> _table_Handover;
internal Index<Handover.RowType, Handover.___lop_key_object_> _index_table_Handover_object_;

/// <summary>
/// Null whenever no client connection exists, which includes a schema connected only as a server.
/// </summary>
public UBase.ZeroedBinaryString
AuthenticatedUser
{
get {
if (_zc == null)
return null;
return _zc.GetAuthenticatedUser();
}
}

/// <summary>
/// _Server overwrites this before each upcall with the caller's invocation data, so a server
/// implementation can read it through this property during that call.
/// </summary>
public InvocationData InvocationData { set { _invd = value; } get { return _invd; } }

public void Dispose()
{
DisposeManaged();
GC.SuppressFinalize(this);
}

protected virtual void
DisposeManaged()
{
Disconnect();
}

/// <summary>
/// Disposes whichever of the client and server connections exist and clears both fields, so a
/// repeated call finds both null and disposes nothing.
/// </summary>
public void
Disconnect()
{
if (_zc != null)
_zc.Dispose();
_zc = null;
if (_zs != null)
_zs.Dispose();
_zs = null;
}

/// <summary>
/// Each call builds and returns a new hook attached to the underlying schema; the schema keeps no
/// reference to it.
/// </summary>
public SchemaConversionHook
GetHook()
{
SchemaConversionHook hook = new SchemaConversionHook();
hook.Hook(_zd);
return hook;
}

public void AddConverter(SchemaConverter converter) { _converters.Add(converter); }
/// <summary>
/// Unless ReadTransactionPreconditionOverride is set, throws ClientException on a dataless schema,
/// or when neither a client nor a server connection exists because no ConnectAs method has run or
/// Disconnect has cleared them.
/// </summary>
public ReadTransaction ReadTransaction()
{
if (!ReadTransactionPreconditionOverride && _zd.IsDataless())
throw new ClientException("Attempt to create ReadTransaction on dataless schema", "ULocation%CellData");
if (!ReadTransactionPreconditionOverride && _zs == null && _zc == null)
throw new ClientException("Attempt to create ReadTransaction on disconnected schema", "ULocation%CellData");
return new ReadTransaction(new UNET.TES.ReadTransaction(_zd), this);
}

/// <summary>
/// Unlike ReadTransaction, this returns null instead of throwing on a dataless schema and does not
/// check for a connection, so callers must test the result for null.
/// </summary>
public WriteTransaction WriteTransaction()
{
WriteTransaction xact = null;
if (!_zd.IsDataless())
xact = new WriteTransaction(new UNET.TES.WriteTransaction(_zd), this);
return xact;
}

public void
ConnectAsClient()
{
ConnectAsClient(null);
}

/// <summary>
/// A given cell name becomes a prefix: cell_name "north" yields "north%ULocation%CellData", and
/// null yields "ULocation%CellData". Sync runs on the new client before this method returns.
/// </summary>
public void
ConnectAsClient(string cell_name)
{
string service_name = "ULocation%CellData";
if (cell_name != null)
service_name = cell_name + "%" + service_name;
_zc = new global::UNET.TES.Client(_zd, service_name, true);
_zc.Sync();
}

/// <summary>
/// CreateSchemaContents runs first, so persistence and its converters are set up before the _Server
/// exists.
/// </summary>
public void
ConnectAsServer(ULocation.CellData.Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
{
string service_name = "ULocation%CellData";
CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
_zs = new _Server(this, service_impl, service_name);
}

/// <summary>
/// The cell's Id text prefixes the service name, so a client must pass that same text to
/// ConnectAsClient to build a matching name.
/// </summary>
public void
ConnectAsServer(ULocation.CellData.Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, UCell.Cell cell)
{
string service_name = cell.Id.ToString() + "%" + "ULocation%CellData";
CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
_zs = new _Server(this, service_impl, service_name, cell);
}

/// <summary>
/// Persistence is created only on request. Every converter added so far is passed on before Init,
/// and converters added later are not.
/// </summary>
private void
CreateSchemaContents(ULocation.CellData.Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version)
{
// Establish any table persistence, as required.
if (persistent) {
_zp = new Persistent(_zd, 300, schema_major_version, schema_minor_version);
foreach (var c in _converters)
_zp.AddConverter(c);
_zp.Init(service_name);
}

// The IsKey objects are built only for the effect of their constructors and are not stored; both
// use the object_ indexes.
new IsKey<Location.RowType, Location.___lop_key_object_>(_index_table_Location_object_);
new IsKey<Handover.RowType, Handover.___lop_key_object_>(_index_table_Handover_object_);
}

/// <summary>
/// Only usable after ConnectAsServer, since _zs is null before that and after Disconnect. Each call
/// hands the timeout to the server's Serve.
/// </summary>
public void
Dispatch(int timeout)
{
_zs.Serve(timeout);
}

public void AddCommitHandler(CommitEventHandler handler) { _zd.AddUserCommitHandler(handler); }
public void AddEstablishHandler(EstablishEventHandler handler) { _zd.AddUserEstablishHandler(handler); }
public void AddInvalidHandler(InvalidEventHandler handler) { _zd.AddUserInvalidHandler(handler); }
/// <summary>
/// Every remote call follows this pattern: require a client connection, then write the operation
/// name, each argument and the client's invocation data into a memory stream. It then invokes and
/// reads the reply, and a null reply stream becomes ClientException. The written order must match
/// the order in which _Server.Execute reads.
/// </summary>
public bool apply_event(ULocation.LocationEvent evt)
{
if (_zc == null)
throw new ClientException("Attempt to invoke remote procedure apply_event on disconnected client schema", "ULocation%CellData");

TalreLio.Zaltario.ULocation.LocationEvent __evt = new TalreLio.Zaltario.ULocation.LocationEvent();
bool __result_;
TalreLio.System.Boolean ___result_ = new TalreLio.System.Boolean();
var _argsOut_ = new MemoryStream();
var _argsOutWriter_ = new UBinaryWriter(_argsOut_);
new TalreLio.Zaltario.UBase.Symbol().Marshall(_argsOutWriter_, new Symbol("ULocation::CellData::apply_event"));
__evt.Marshall(_argsOutWriter_, ref evt);
new TalreLio.Zaltario.UBase.InvocationData().Marshall(_argsOutWriter_, InvocationDataFactory.CreateInvocationData(_zc));
Stream _argsIn_ = _zc.Invoke(_argsOut_, false);
if (_argsIn_ == null)
throw new ClientException("Remote invocation of apply_event failed", "ULocation%CellData");

// The reply holds only the boolean result.
var _argsInReader_ = new UBinaryReader(_argsIn_); ___result_.Unmarshall(_argsInReader_, out __result_);
return __result_;
}

/// <summary>
/// Follows the same pattern as apply_event, with the whole list marshalled as one argument.
/// </summary>
public bool apply_events(List<ULocation.LocationEvent> events)
{
if (_zc == null)
throw new ClientException("Attempt to invoke remote procedure apply_events on disconnected client schema", "ULocation%CellData");

TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent> __events = new TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent>();
bool __result_;
TalreLio.System.Boolean ___result_ = new TalreLio.System.Boolean();
var _argsOut_ = new MemoryStream();
var _argsOutWriter_ = new UBinaryWriter(_argsOut_);
new TalreLio.Zaltario.UBase.Symbol().Marshall(_argsOutWriter_, new Symbol("ULocation::CellData::apply_events"));
__events.Marshall(_argsOutWriter_, ref events);
new TalreLio.Zaltario.UBase.InvocationData().Marshall(_argsOutWriter_, InvocationDataFactory.CreateInvocationData(_zc));
Stream _argsIn_ = _zc.Invoke(_argsOut_, false);
if (_argsIn_ == null)
throw new ClientException("Remote invocation of apply_events failed", "ULocation%CellData");

var _argsInReader_ = new UBinaryReader(_argsIn_); ___result_.Unmarshall(_argsInReader_, out __result_);
return __result_;
}

public bool object_is_going(UBase.UObject obj, TimeSpan expiry)
{
if (_zc == null)
throw new ClientException("Attempt to invoke remote procedure object_is_going on disconnected client schema", "ULocation%CellData");

TalreLio.Zaltario.UBase.UObject __obj = new TalreLio.Zaltario.UBase.UObject();
TalreLio.System.TimeSpan __expiry = new TalreLio.System.TimeSpan();
bool __result_;
TalreLio.System.Boolean ___result_ = new TalreLio.System.Boolean();
var _argsOut_ = new MemoryStream();
var _argsOutWriter_ = new UBinaryWriter(_argsOut_);
new TalreLio.Zaltario.UBase.Symbol().Marshall(_argsOutWriter_, new Symbol("ULocation::CellData::object_is_going"));
// obj is written before expiry, the order in which _Server reads them.
__obj.Marshall(_argsOutWriter_, ref obj);
__expiry.Marshall(_argsOutWriter_, ref expiry);
new TalreLio.Zaltario.UBase.InvocationData().Marshall(_argsOutWriter_, InvocationDataFactory.CreateInvocationData(_zc));
Stream _argsIn_ = _zc.Invoke(_argsOut_, false);
if (_argsIn_ == null)
throw new ClientException("Remote invocation of object_is_going failed", "ULocation%CellData");

var _argsInReader_ = new UBinaryReader(_argsIn_); ___result_.Unmarshall(_argsInReader_, out __result_);
return __result_;
}

public bool get_object(UBase.UObject obj, out Location.RowType loc)
{
if (_zc == null)
throw new ClientException("Attempt to invoke remote procedure get_object on disconnected client schema", "ULocation%CellData");

TalreLio.Zaltario.UBase.UObject __obj = new TalreLio.Zaltario.UBase.UObject();
TalreLio.Zaltario.ULocation.CellData.Location.RowType __loc = new TalreLio.Zaltario.ULocation.CellData.Location.RowType();
bool __result_;
TalreLio.System.Boolean ___result_ = new TalreLio.System.Boolean();
var _argsOut_ = new MemoryStream();
var _argsOutWriter_ = new UBinaryWriter(_argsOut_);
new TalreLio.Zaltario.UBase.Symbol().Marshall(_argsOutWriter_, new Symbol("ULocation::CellData::get_object"));
__obj.Marshall(_argsOutWriter_, ref obj);
new TalreLio.Zaltario.UBase.InvocationData().Marshall(_argsOutWriter_, InvocationDataFactory.CreateInvocationData(_zc));
Stream _argsIn_ = _zc.Invoke(_argsOut_, false);
if (_argsIn_ == null)
throw new ClientException("Remote invocation of get_object failed", "ULocation%CellData");

// The reply carries loc first and then the boolean, matching the order _Server writes them; loc is
// read from the reply whatever the result is.
var _argsInReader_ = new UBinaryReader(_argsIn_); __loc.Unmarshall(_argsInReader_, out loc);; ___result_.Unmarshall(_argsInReader_, out __result_);
return __result_;
}

public void locate_objects(List<ULocation.LocationEvent> events)
{
if (_zc == null)
throw new ClientException("Attempt to invoke remote procedure locate_objects on disconnected client schema", "ULocation%CellData");

TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent> __events = new TalreLio.System.Collections.Generic.List<ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent>();
var _argsOut_ = new MemoryStream();
var _argsOutWriter_ = new UBinaryWriter(_argsOut_);
new TalreLio.Zaltario.UBase.Symbol().Marshall(_argsOutWriter_, new Symbol("ULocation::CellData::locate_objects"));
__events.Marshall(_argsOutWriter_, ref events);
new TalreLio.Zaltario.UBase.InvocationData().Marshall(_argsOutWriter_, InvocationDataFactory.CreateInvocationData(_zc));
// Invoked with true, and the returned stream is never read, so no result comes back and a null
// stream raises no exception here.
_zc.Invoke(_argsOut_, true);
}
} // end class Schema

/// <summary>
/// Wraps a UNET.TES read transaction and keeps the owning Schema in _zd, which the Location helpers
/// use to find tables and indexes.
/// </summary>
public class ReadTransaction : IDisposable
{
internal Schema _zd;

internal UNET.TES.ReadTransaction read_xact;
internal ReadTransaction(UNET.TES.ReadTransaction read_xact, Schema _zd)
{
this.read_xact = read_xact;
this._zd = _zd;
}

public virtual void
Dispose()
{
read_xact.Dispose();
}
} // end class ReadTransaction

/// <summary>
/// Passes null as the read transaction to its base, so read_xact is null here and Dispose is
/// overridden to release only write_xact.
/// </summary>
public class WriteTransaction : ReadTransaction
{
internal UNET.TES.WriteTransaction write_xact;
internal WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _zd) : base(null, _zd)
{
this.write_xact = write_xact;
}

public override void
Dispose()
{
write_xact.Dispose();
}

public void
Commit()
{
write_xact.Commit();
}

public void
Rollback()
{
write_xact.Rollback();
}
} // end class WriteTransaction

/// <summary>
/// Static helpers that apply table operations and open index cursors on the Location table of
/// whichever Schema a transaction belongs to. The internal constructor keeps code outside the
/// assembly from creating instances.
/// </summary>
public class Location
{
internal Location()
{

}

public static void AddInsertHandler(Schema _schema, InsertEventHandler<Location.RowType> handler) { _schema._table_Location.AddInsertHandler(handler); }
public static void AddUpdateHandler(Schema _schema, UpdateEventHandler<Location.RowType> handler) { _schema._table_Location.AddUpdateHandler(handler); }
public static void AddDeleteHandler(Schema _schema, DeleteEventHandler<Location.RowType> handler) { _schema._table_Location.AddDeleteHandler(handler); }
public static void Insert(WriteTransaction xact, Location.RowType row) { xact._zd._table_Location.Insert(xact.write_xact, row); }
/// <summary>
/// Update and Delete identify the target row by the cursor's current RowId, not by the row's
/// contents.
/// </summary>
public static void Update(WriteTransaction xact, ICursor<Location.RowType> cursor, Location.RowType row) { xact._zd._table_Location.Update(xact.write_xact, cursor.RowId, row); }
public static void Delete(WriteTransaction xact, ICursor<Location.RowType> cursor) { xact._zd._table_Location.Delete(xact.write_xact, cursor.RowId); }
/// <summary>
/// The Pending methods call the table without any transaction; ApplyPending is the only step here
/// that passes the write transaction.
/// </summary>
public static void InsertPending(WriteTransaction xact, Location.RowType row) { xact._zd._table_Location.InsertPending(row); }
public static void UpdatePending(WriteTransaction xact, ICursor<Location.RowType> cursor, Location.RowType row) { xact._zd._table_Location.UpdatePending(cursor.RowId, row); }
public static void DeletePending(WriteTransaction xact, ICursor<Location.RowType> cursor) { xact._zd._table_Location.DeletePending(cursor.RowId); }
public static void ApplyPending(WriteTransaction xact) { xact._zd._table_Location.ApplyPending(xact.write_xact); }
/// <summary>
/// Without a value, both bounds hold a default object_ and prefixes 1 and 3. With a value, both
/// bounds carry it, and stored rows use prefix 2.
/// </summary>
public static ICursor<Location.RowType> object_(ReadTransaction _xact) { return new Cursor<Location.RowType, Location.___lop_key_object_>(((Index<Location.RowType, Location.___lop_key_object_>)_xact._zd._index_table_Location_object_), _xact._zd._table_Location, new Location.___lop_key_object_(1), new Location.___lop_key_object_(3)); }
public static ICursor<Location.RowType> object_(ReadTransaction _xact, UObject object_) { return new Cursor<Location.RowType, Location.___lop_key_object_>(((Index<Location.RowType, Location.___lop_key_object_>)_xact._zd._index_table_Location_object_), _xact._zd._table_Location, new Location.___lop_key_object_(object_, 1), new Location.___lop_key_object_(object_, 3)); }
public static ICursor<Location.RowType> time_(ReadTransaction _xact) { return new Cursor<Location.RowType, Location.___lop_key_time_>(((Index<Location.RowType, Location.___lop_key_time_>)_xact._zd._index_table_Location_time_), _xact._zd._table_Location, new Location.___lop_key_time_(1), new Location.___lop_key_time_(3)); }
public static ICursor<Location.RowType> time_(ReadTransaction _xact, DateTime time_) { return new Cursor<Location.RowType, Location.___lop_key_time_>(((Index<Location.RowType, Location.___lop_key_time_>)_xact._zd._index_table_Location_time_), _xact._zd._table_Location, new Location.___lop_key_time_(time_, 1), new Location.___lop_key_time_(time_, 3)); }
public struct RowType
{
public UBase.UObject object_;
public UBase.Position position_;
public DateTime time_;
public Accuracy accuracy_;
public RowType(UBase.UObject object_, UBase.Position position_, DateTime time_, Accuracy accuracy_)
{
this.object_ = object_;
this.position_ = position_;
this.time_ = time_;
this.accuracy_ = accuracy_;
}
} // end struct Location.RowType
    /// <summary>
    /// Index key for object_. Its __prefix is built from two numbers: the first is 0 for a bound
    /// without a value or 1 when object_ is set, and the second is the caller's _prefix (2 for
    /// stored rows, 1 and 3 for cursor bounds).
    /// </summary>
    internal struct ___lop_key_object_
    {
        internal UNET.TES.IndexPrefix __prefix;
        internal UBase.UObject object_;
        internal ___lop_key_object_(ushort _prefix) { object_ = default(UBase.UObject); __prefix = new UNET.TES.IndexPrefix((ushort) 0, _prefix); }
        internal ___lop_key_object_(UBase.UObject object_, ushort _prefix)
        {
            this.object_ = object_; __prefix = new UNET.TES.IndexPrefix((ushort) 1, _prefix);
        }
    }
    /// <summary>
    /// Orders keys by prefix field 0 first. Only when both share field 0 and it equals 2 are
    /// object_ and then prefix field 1 compared; any other equal field 0 makes the keys equal.
    /// </summary>
    internal struct ___lop_cmp_object_ : IComparer<___lop_key_object_>
    {
        public int Compare(___lop_key_object_ one, ___lop_key_object_ other)
        {
            int result;
            result = one.__prefix.Field(0) - other.__prefix.Field(0); if (result != 0) return result;
            if (one.__prefix.Field(0) != 2) return 0;
            result = one.object_.CompareTo(other.object_); if (result != 0) return result;
            result = one.__prefix.Field(1) - other.__prefix.Field(1); if (result != 0) return result;
            return 0;
        }
    }
    /// <summary>
    /// Same layout as the object_ key, with time_ as the value.
    /// </summary>
    internal struct ___lop_key_time_
    {
        internal UNET.TES.IndexPrefix __prefix;
        internal DateTime time_;
        internal ___lop_key_time_(ushort _prefix) { time_ = default(DateTime); __prefix = new UNET.TES.IndexPrefix((ushort) 0, _prefix); }
        internal ___lop_key_time_(DateTime time_, ushort _prefix)
        {
            this.time_ = time_; __prefix = new UNET.TES.IndexPrefix((ushort) 1, _prefix);
        }
    }
    /// <summary>
    /// Same ordering rules as the object_ comparer, comparing time_ in place of object_.
    /// </summary>
    internal struct ___lop_cmp_time_ : IComparer<___lop_key_time_>
    {
        public int Compare(___lop_key_time_ one, ___lop_key_time_ other)
        {
            int result;
            result = one.__prefix.Field(0) - other.__prefix.Field(0); if (result != 0) return result;
            if (one.__prefix.Field(0) != 2) return 0;
            result = one.time_.CompareTo(other.time_); if (result != 0) return result;
            result = one.__prefix.Field(1) - other.__prefix.Field(1); if (result != 0) return result;
            return 0;
        }
    }
} // end class Location
} // end namespace Zaltario.ULocation.CellData
