/*
 * Declares the data types and runtime glue for the Aggregated interface of the Aggregation
 * service. Schema owns a UNET.TES core schema that holds a Location table with an object index and
 * a time index. A Schema connects either as a client or as a server. As a client it can send
 * locate_objects requests. As a server, its _Server turns incoming locate_objects messages into
 * calls on the supplied Server implementation. ReadTransaction needs a connection unless its
 * override is set, and locate_objects needs a client connection. The transaction wrappers keep a
 * reference back to the Schema beside the core transaction.
 */
namespace Zaltario.Aggregation
{
namespace Aggregated
{
/// <summary>Structure ObjectLocation is used as the element type of object_locations in interface ObjectLocationsAssetDetails.</summary>
public struct ObjectLocation
{ 
/// <summary>
/// Stores the arguments as given with no validation, so a null name stays null.
/// </summary>
public ObjectLocation(Zaltario.UBase.Symbol type_, string name_, Zaltario.UBase.Position position_)
{
  this.type_ = type_;
  this.name_ = name_;
  this.position_ = position_;
}
public Zaltario.UBase.Symbol type_; 
public string name_; 
public Zaltario.UBase.Position position_; 
}

/// <summary>
/// The constructor stores the list reference passed in, so later changes to that list show through
/// this struct and through every copy of it.
/// </summary>
public struct ObjectLocationsAssetDetails
{ 
public ObjectLocationsAssetDetails(string translated_name_, Zaltario.UBase.Symbol type_, System.Collections.Generic.List<ObjectLocation> object_locations_)
{
  this.translated_name_ = translated_name_;
  this.type_ = type_;
  this.object_locations_ = object_locations_;
}
public string translated_name_; 
public Zaltario.UBase.Symbol type_; 
public System.Collections.Generic.List<ObjectLocation> object_locations_; 
}

}
}

namespace Zaltario.Aggregation
{
namespace Aggregated
{
/// <summary>
/// Private server class for handling local traffic. This class is
/// instantiated when Type is connected as server. Its purpose is to translate
/// remote execution messages to local up-calls implementing operations declared
/// for Type.
/// </summary>
internal class _Server : UNET.TES.Server
	{
	/// <summary>
	/// _schema receives InvocationData before each upcall; _server is the implementation whose
	/// locate_objects is called.
	/// </summary>
	private Schema _schema;
	private Server _server;
/// <summary>
/// Binds to the multicast endpoint that AssignMcast returns for service_name and to the wrapper's
/// core schema; the second overload also passes the cell to the base server.
/// </summary>
internal _Server(Schema _schema, Server _server, string service_name) : base(_schema._schema, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), service_name, "Aggregation", "Aggregated", 0, true)
	{
        this._schema = _schema;
        this._server = _server;
	}

internal _Server(Schema _schema, Server _server, string service_name, Zaltario.UCell.Cell cell) : base(_schema._schema, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), cell, service_name, "Aggregation", "Aggregated", 0, true)
	{
        this._schema = _schema;
        this._server = _server;
	}

/// <summary>
/// Matches the operation by its full string name. For locate_objects it reads the event list and
/// then the invocation data from _source, in the order the client's locate_objects writes them
/// after the operation symbol, and returns true. Any other operation returns false and reads
/// nothing.
/// </summary>
public override bool Execute(Zaltario.UBase.Symbol _op, UNET.Marshalling.UBinaryReader _source, UNET.Marshalling.UBinaryWriter _sink)
	{
	if (_op.ToString() == "Aggregation::Aggregated::" + "locate_objects")
		{
                System.Collections.Generic.List<Zaltario.ULocation.LocationEvent> events;
                new TalreLio.System.Collections.Generic.List<Zaltario.ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent>().Unmarshall(_source, out events);
                Zaltario.UBase.InvocationData _invd;
                new TalreLio.Zaltario.UBase.InvocationData ().Unmarshall(_source, out _invd);
                _invd.Operation = _op;
                // Set on the schema before the upcall so the implementation can read the caller's
                // invocation data through Schema.InvocationData; it is not cleared afterwards.
                _schema.InvocationData = _invd;
                    try {
                        _server.locate_objects(this._schema, events);
                    } catch (System.Exception e) {
                        // Any exception from the implementation is rethrown as UpcallException
                        // with the original as inner exception, so Execute never lets the raw
                        // exception out.
                        throw new Zaltario.UBase.UpcallException ("Server upcall of locate_objects failed", e);
                    }
		return true;
		}
	return false;
	}
}

/// <summary>
/// Schema denormalises the shared data that makes up the Aggregated interface.
/// </summary>
public class Schema : Zaltario.UBase.IConvertibleSchema, System.IDisposable
{
/// <summary>
/// The Location table is always created, but the object and time indexes only when dataless is
/// false, so on a dataless schema both index fields stay null.
/// </summary>
public Schema(bool dataless)
{
_schema_list__convs = new System.Collections.Generic.List<Zaltario.UBase.SchemaConverter>();
// Construct the core schema
this._schema = new UNET.TES.Schema(dataless);

{
this._table_Location = new UNET.TES.Table<Location.RowType>(this._schema, new TalreLio.Zaltario.Aggregation.Aggregated.Location.RowType (),
		new Zaltario.UBase.DictionaryMarshaller<System.UInt64, TalreLio.System.UInt64, Location.RowType, TalreLio.Zaltario.Aggregation.Aggregated.Location.RowType>(new TalreLio.System.UInt64 (), new TalreLio.Zaltario.Aggregation.Aggregated.Location.RowType ()));

if (!dataless) {
// Each row is projected to a key built from its object_ with constructor argument 2, and
// ___lop_cmp_object_ orders those keys.
this._index_table_Location_object_ = new UNET.TES.Index<Location.RowType, Location.___lop_key_object_>(this._table_Location, new UNET.TES.Projection<Location.RowType, Location.___lop_key_object_>(delegate(Location.RowType _x) { return new Location.___lop_key_object_(_x.object_, 2); 
                 }), new Location.___lop_cmp_object_());
}
}
{
if (!dataless) {
this._index_table_Location_time_ = new UNET.TES.Index<Location.RowType, Location.___lop_key_time_>(this._table_Location, new UNET.TES.Projection<Location.RowType, Location.___lop_key_time_>(delegate(Location.RowType _x) { return new Location.___lop_key_time_(_x.time_, 2); 
                 }), new Location.___lop_cmp_time_());
}
}
}

private bool _rxpo;
/// <summary>
/// When true, ReadTransaction skips both its dataless check and its connection check.
/// </summary>
public bool ReadTransactionPreconditionOverride {
get { return _rxpo; }
set { _rxpo = value; }
}

/// <summary>
/// Null unless connected as a client.
/// </summary>
public Zaltario.UBase.ZeroedBinaryString AuthenticatedUser {
get {
        return _client == null ? null : _client.GetAuthenticatedUser();
        }
}

/// <summary>
/// Written by _Server just before each locate_objects upcall, and otherwise only through this
/// setter.
/// </summary>
private Zaltario.UBase.InvocationData _invd;
public Zaltario.UBase.InvocationData InvocationData {
get {
        return _invd;
        }
set {
        _invd = value;
        }
}

public void Dispose()
	{
	DisposeManaged();
	System.GC.SuppressFinalize(this);
	}

protected virtual void DisposeManaged()
	{
	Disconnect();
	}

/// <summary>
/// Disposes whichever of client and server exist and then nulls both, so a second call does nothing
/// more. Afterwards locate_objects throws, and ReadTransaction throws unless the override is set.
/// </summary>
public void Disconnect() {
if (_client != null) {
_client.Dispose();
}
_client = null;
if (_server != null) {
_server.Dispose();
}
_server = null;
}

/// <summary>
/// Each call returns a new hook attached to the core schema.
/// </summary>
public Zaltario.UBase.SchemaConversionHook GetHook() {
Zaltario.UBase.SchemaConversionHook _hook = new Zaltario.UBase.SchemaConversionHook();
_hook.Hook(_schema);
return _hook;
}

/// <summary>
/// Converters are read only by CreateSchemaContents, so they must be added before ConnectAsServer
/// with persistent set to true.
/// </summary>
public void AddConverter(Zaltario.UBase.SchemaConverter converter) {
_schema_list__convs.Add(converter);
}
/// <summary>Create read transaction for Aggregated.</summary>
public ReadTransaction ReadTransaction()
{
// Example: a dataless schema with the override false throws here even when connected; with the
// override true both checks are skipped.
if (!_rxpo && _schema.IsDataless())
throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on dataless schema", "Aggregation%Aggregated");
if (!_rxpo && _server == null && _client == null)
throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on disconnected schema", "Aggregation%Aggregated");
return new ReadTransaction(new UNET.TES.ReadTransaction(_schema), this);
}

/// <summary>Create write transaction for Aggregated.</summary>
public WriteTransaction WriteTransaction()
	{
	// On a dataless schema this returns null instead of throwing, and it does not check for a
	// connection, so callers must test the result for null.
	WriteTransaction xact = null;
        if (!_schema.IsDataless()) {
	xact = new WriteTransaction(new UNET.TES.WriteTransaction
		(_schema), this);
		}
	return xact;
	}

public void ConnectAsClient()
{
	ConnectAsClient(null);
}

/// <summary>
/// Example: cell_name "north" gives the service name "north%Aggregation%Aggregated", while null
/// keeps the bare name. Sync runs right after the client is created.
/// </summary>
public void ConnectAsClient(string cell_name)
{
	string service_name = "Aggregation%Aggregated";
if (cell_name != null)
	{
	service_name = cell_name + "%" + service_name;
		}
	
	_client = new UNET.TES.Client(_schema, service_name, true);
	_client.Sync();
}

/// <summary>
/// _Server is created only after CreateSchemaContents returns, so persistence and the key are set
/// up first.
/// </summary>
public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
{
string service_name = "Aggregation%Aggregated";
CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
_server = new _Server(this, service_impl, service_name);
}

public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Zaltario.UCell.Cell cell)
{
// Prefixes the cell's Id, giving the same id%Aggregation%Aggregated form that ConnectAsClient
// builds from a cell name.
string service_name = cell.Id.ToString() + "%" + "Aggregation%Aggregated";
CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
_server = new _Server(this, service_impl, service_name, cell);
}

/// <summary>
/// With persistent true, it creates the Persistent store with the given versions, registers every
/// converter added so far, and only then calls Init with the service name. In both cases it then
/// constructs an IsKey over the object index.
/// </summary>
private void CreateSchemaContents(Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version){
if (persistent) {
_persistent = new UNET.TES.Persistent(_schema, 300, schema_major_version, schema_minor_version);
foreach (Zaltario.UBase.SchemaConverter converter in _schema_list__convs)
{
_persistent.AddConverter(converter);
}
_persistent.Init(service_name);
}

{
                                // Uses _index_table_Location_object_, which the constructor builds
                                // only when dataless is false.
                                new UNET.TES.IsKey<Location.RowType, Location.___lop_key_object_>(_index_table_Location_object_);
}
}

/// <summary>
/// Passes timeout to the server's Serve; _server is set only by ConnectAsServer.
/// </summary>
public void Dispatch(int timeout)
{
        _server.Serve(timeout);
}

	// Hook for commit handlers.
public void AddCommitHandler(Zaltario.UBase.CommitEventHandler handler)
	{
	_schema.AddUserCommitHandler (handler);
	}

// Hook for establish handler.
public void AddEstablishHandler(Zaltario.UBase.EstablishEventHandler handler)
{
	_schema.AddUserEstablishHandler(handler);
}

// Hook for invalid handler.
public void AddInvalidHandler(Zaltario.UBase.InvalidEventHandler handler)
{
	_schema.AddUserInvalidHandler(handler);
}
/// <summary>Invoke procedure locate_objects in Aggregated service.</summary>
public void locate_objects(System.Collections.Generic.List<Zaltario.ULocation.LocationEvent> events) {
// Only a client connection can send, so a schema connected only as a server throws here.
if (_client == null)
            throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure locate_objects on disconnected client schema", "Aggregation%Aggregated");

TalreLio.System.Collections.Generic.List<Zaltario.ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent> events_mrsh = new TalreLio.System.Collections.Generic.List<Zaltario.ULocation.LocationEvent, TalreLio.Zaltario.ULocation.LocationEvent>();
// local formal argument: events

System.IO.MemoryStream _ms = new System.IO.MemoryStream();
System.IO.BinaryWriter _wtr = new UNET.Marshalling.UBinaryWriter(_ms);

(new TalreLio.Zaltario.UBase.Symbol ()).Marshall(_wtr, new Zaltario.UBase.Symbol ("Aggregation::Aggregated::" + "locate_objects"));
events_mrsh.Marshall(_wtr, ref events);
(new TalreLio.Zaltario.UBase.InvocationData ()).Marshall(_wtr, UNET.TES.InvocationDataFactory.CreateInvocationData(_client));
_client.Invoke(_ms, true);
}
/// <summary>
/// _client and _server are set by the Connect methods and nulled by Disconnect.
/// </summary>
internal  UNET.TES.Schema      _schema;
internal  UNET.TES.Client      _client;
private UNET.TES.Persistent _persistent;
private System.Collections.Generic.List<Zaltario.UBase.SchemaConverter> _schema_list__convs;
private _Server               _server;
/// <summary>
/// Always set by the constructor, whereas the two indexes below are null on a dataless schema.
/// </summary>
internal UNET.TES.Table<Location.RowType>  _table_Location;
internal UNET.TES.Index<Location.RowType, Location.___lop_key_object_>  _index_table_Location_object_;
internal UNET.TES.Index<Location.RowType, Location.___lop_key_time_>  _index_table_Location_time_;
}

/// <summary>
/// ReadTransaction wraps a UNET read-only transaction.
/// </summary>
public class ReadTransaction : System.IDisposable
	{
/// <summary>
/// Keeps the schema beside the core transaction so code given only a transaction can reach the
/// schema's fields.
/// </summary>
internal Schema _schema;
        internal UNET.TES.ReadTransaction read_xact;
	 
	// Private constructor.
internal	ReadTransaction(UNET.TES.ReadTransaction read_xact, Schema _schema)
		{
                this.read_xact = read_xact;
                this._schema = _schema;
		}
	
	// Destructor.
	public virtual void Dispose()
		{
		this.read_xact.Dispose ();
		}
	}

/// <summary>
/// WriteTransaction wraps a UNET read-write transaction.
/// </summary>
public class WriteTransaction : ReadTransaction
	{ 
        internal UNET.TES.WriteTransaction write_xact;
	 
	// Private constructor.
internal	WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _schema) : base(null, _schema)
		{
                this.write_xact = write_xact;
		}
	
	// Destructor.
	public override void Dispose()
		{
		write_xact.Dispose ();
		}
	/// <summary>
	/// Commit and Rollback forward straight to write_xact.
	/// </summary>
	public void Commit() {
		write_xact.Commit();
	}
	public void Rollback() {
		write_xact.Rollback();
	}

	}
}
} // endnamespace
