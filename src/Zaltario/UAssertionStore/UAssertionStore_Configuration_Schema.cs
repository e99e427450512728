/*
 * Wraps the Configuration interface of the UAssertionStore service: a UNET.TES core schema holding
 * one AssertionTypes table of AssertionDefinition rows, indexed by assertion_type_. A Schema
 * connects as a client or as a server. As a client it can call set_assertion_type and
 * remove_assertion_type, each of which sends a marshalled request and reads back one boolean.
 * AssertionTypes gives static, transaction-based access to that table: handler registration,
 * direct and pending inserts, updates and deletes, and cursors over the assertion_type_ index,
 * ordered by ___lop_cmp_assertion_type_.
 */
namespace Zaltario.UAssertionStore
{
namespace Configuration
{
/// <summary>
/// Schema denormalises the shared data that makes up the Configuration interface.
/// </summary>
public class Schema : Zaltario.UBase.IConvertibleSchema, System.IDisposable
{
/// <summary>
/// Always builds the AssertionTypes table. The assertion_type_ index, keyed by each row's
/// assertion_type_ with constructor argument 2, is built only when dataless is false.
/// </summary>
public Schema(bool dataless)
{
_schema_list__convs = new System.Collections.Generic.List<Zaltario.UBase.SchemaConverter>();
// Construct the core schema
this._schema = new UNET.TES.Schema(dataless);

{
this._table_AssertionTypes = new UNET.TES.Table<Zaltario.UAssertionStore.AssertionDefinition>(this._schema, new TalreLio.Zaltario.UAssertionStore.AssertionDefinition (),
		new Zaltario.UBase.DictionaryMarshaller<System.UInt64, TalreLio.System.UInt64, UAssertionStore.AssertionDefinition, TalreLio.Zaltario.UAssertionStore.AssertionDefinition>(new TalreLio.System.UInt64 (), new TalreLio.Zaltario.UAssertionStore.AssertionDefinition ()));

if (!dataless) {
this._index_table_AssertionTypes_assertion_type_ = new UNET.TES.Index<Zaltario.UAssertionStore.AssertionDefinition, AssertionTypes.___lop_key_assertion_type_>(this._table_AssertionTypes, new UNET.TES.Projection<Zaltario.UAssertionStore.AssertionDefinition, AssertionTypes.___lop_key_assertion_type_>(delegate(AssertionDefinition _x) { return new AssertionTypes.___lop_key_assertion_type_(_x.assertion_type_, 2); 
                 }), new AssertionTypes.___lop_cmp_assertion_type_());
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

public Zaltario.UBase.ZeroedBinaryString AuthenticatedUser {
get {
        // Null unless connected as a client.
        return _client == null ? null : _client.GetAuthenticatedUser();
        }
}

private Zaltario.UBase.InvocationData _invd;
/// <summary>
/// Plain storage that nothing in this class writes; callers set it through the setter.
/// </summary>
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
/// Disposes whichever of client and server exist and nulls both, so repeated calls and a Dispose
/// after Disconnect do nothing more.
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

public Zaltario.UBase.SchemaConversionHook GetHook() {
Zaltario.UBase.SchemaConversionHook _hook = new Zaltario.UBase.SchemaConversionHook();
_hook.Hook(_schema);
return _hook;
}

/// <summary>
/// Converters are read only by CreateSchemaContents, so they take effect only if added before
/// ConnectAsServer with persistent true.
/// </summary>
public void AddConverter(Zaltario.UBase.SchemaConverter converter) {
_schema_list__convs.Add(converter);
}
/// <summary>Create read transaction for Configuration.</summary>
public ReadTransaction ReadTransaction()
{
// Example: a non-dataless schema that has never connected passes this check but throws the second
// exception below, unless the override is true.
if (!_rxpo && _schema.IsDataless())
throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on dataless schema", "UAssertionStore%Configuration");
if (!_rxpo && _server == null && _client == null)
throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on disconnected schema", "UAssertionStore%Configuration");
return new ReadTransaction(new UNET.TES.ReadTransaction(_schema), this);
}

/// <summary>Create write transaction for Configuration.</summary>
public WriteTransaction WriteTransaction()
	{
	WriteTransaction xact = null;
        // A dataless schema yields null instead of an exception, and no connection check is made,
        // so callers must test for null.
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
/// Example: cell_name "east" gives "east%UAssertionStore%Configuration"; null keeps the bare
/// service name. The client is synced immediately after creation.
/// </summary>
public void ConnectAsClient(string cell_name)
{
	string service_name = "UAssertionStore%Configuration";
if (cell_name != null)
	{
	service_name = cell_name + "%" + service_name;
		}
	
	_client = new UNET.TES.Client(_schema, service_name, true);
	_client.Sync();
}

public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
{
string service_name = "UAssertionStore%Configuration";
CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
_server = new _Server(this, service_impl, service_name);
}

public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Zaltario.UCell.Cell cell)
{
// Builds id%UAssertionStore%Configuration from the cell's Id, the same form a client reaches by
// passing that id as cell_name.
string service_name = cell.Id.ToString() + "%" + "UAssertionStore%Configuration";
CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
_server = new _Server(this, service_impl, service_name, cell);
}

/// <summary>
/// With persistent true, every converter registered so far is added to the new Persistent store
/// before Init runs with the service name. An IsKey over the assertion_type_ index is constructed
/// whether or not persistence is used.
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
                                new UNET.TES.IsKey<Zaltario.UAssertionStore.AssertionDefinition, AssertionTypes.___lop_key_assertion_type_>(_index_table_AssertionTypes_assertion_type_);
}
}

public void Dispatch(int timeout)
{
        // Passes timeout to the server's Serve; _server is only set by ConnectAsServer.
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
/// <summary>Invoke procedure set_assertion_type in Configuration service.</summary>
public bool set_assertion_type(Zaltario.UAssertionStore.AssertionDefinition row) {
if (_client == null)
            throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure set_assertion_type on disconnected client schema", "UAssertionStore%Configuration");

TalreLio.Zaltario.UAssertionStore.AssertionDefinition _row_mrsh = new TalreLio.Zaltario.UAssertionStore.AssertionDefinition ();


bool CR;
TalreLio.System.Boolean CR_mrsh = new TalreLio.System.Boolean();

System.IO.MemoryStream _ms = new System.IO.MemoryStream();
System.IO.BinaryWriter _wtr = new UNET.Marshalling.UBinaryWriter(_ms);

(new TalreLio.Zaltario.UBase.Symbol ()).Marshall(_wtr, new Zaltario.UBase.Symbol ("UAssertionStore::Configuration::" + "set_assertion_type"));
_row_mrsh.Marshall(_wtr, ref row);
(new TalreLio.Zaltario.UBase.InvocationData ()).Marshall(_wtr, UNET.TES.InvocationDataFactory.CreateInvocationData(_client));
System.IO.Stream _resp = _client.Invoke(_ms, false);
// A null response becomes a ClientException, so a failed exchange never shows up as a plain false.
if (_resp == null)
throw new Zaltario.UBase.ClientException("Remote invocation of " + "set_assertion_type" + " failed", "UAssertionStore%Configuration");
System.IO.BinaryReader _rdr = new UNET.Marshalling.UBinaryReader(_resp);

CR_mrsh.Unmarshall(_rdr, out CR);
return CR;
}

/// <summary>Invoke procedure remove_assertion_type in Configuration service.</summary>
public bool remove_assertion_type(Zaltario.UBase.Symbol assertion_type) {
if (_client == null)
            throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure remove_assertion_type on disconnected client schema", "UAssertionStore%Configuration");

TalreLio.Zaltario.UBase.Symbol assertion_type_mrsh = new TalreLio.Zaltario.UBase.Symbol ();


bool CR;
TalreLio.System.Boolean CR_mrsh = new TalreLio.System.Boolean();

System.IO.MemoryStream _ms = new System.IO.MemoryStream();
System.IO.BinaryWriter _wtr = new UNET.Marshalling.UBinaryWriter(_ms);

(new TalreLio.Zaltario.UBase.Symbol ()).Marshall(_wtr, new Zaltario.UBase.Symbol ("UAssertionStore::Configuration::" + "remove_assertion_type"));
assertion_type_mrsh.Marshall(_wtr, ref assertion_type);
(new TalreLio.Zaltario.UBase.InvocationData ()).Marshall(_wtr, UNET.TES.InvocationDataFactory.CreateInvocationData(_client));
System.IO.Stream _resp = _client.Invoke(_ms, false);
if (_resp == null)
throw new Zaltario.UBase.ClientException("Remote invocation of " + "remove_assertion_type" + " failed", "UAssertionStore%Configuration");
System.IO.BinaryReader _rdr = new UNET.Marshalling.UBinaryReader(_resp);

CR_mrsh.Unmarshall(_rdr, out CR);
return CR;
}
/// <summary>
/// _client and _server are set by the Connect methods and nulled by Disconnect.
/// </summary>
internal  UNET.TES.Schema      _schema;
internal  UNET.TES.Client      _client;
private UNET.TES.Persistent _persistent;
private System.Collections.Generic.List<Zaltario.UBase.SchemaConverter> _schema_list__convs;
private _Server               _server;
internal UNET.TES.Table<Zaltario.UAssertionStore.AssertionDefinition>  _table_AssertionTypes;
/// <summary>
/// Null on a dataless schema, so the cursor methods of AssertionTypes need a schema built with
/// dataless false.
/// </summary>
internal UNET.TES.Index<Zaltario.UAssertionStore.AssertionDefinition, AssertionTypes.___lop_key_assertion_type_>  _index_table_AssertionTypes_assertion_type_;
}

/// <summary>
/// ReadTransaction wraps a UNET read-only transaction.
/// </summary>
public class ReadTransaction : System.IDisposable
	{
/// <summary>
/// AssertionTypes reads the table and index through _schema, so a ReadTransaction, or a
/// WriteTransaction passed as one, gives cursors access to this schema.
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


/// <summary>Derived interface for Configuration.</summary>
public class AssertionTypes
{
/// <summary>
/// Every method of this class is static and takes the schema or a transaction explicitly, so no
/// instance is needed.
/// </summary>
internal AssertionTypes()
{
}

	// Hook for inserting handlers.
public static void AddInsertHandler(Schema _schema, Zaltario.UBase.InsertEventHandler<Zaltario.UAssertionStore.AssertionDefinition> handler)
	{
        // Handlers are registered on the given schema's table, not on a transaction.
        _schema._table_AssertionTypes.AddInsertHandler (handler);
	}

	// Hook for updating handlers.
public static void AddUpdateHandler(Schema _schema, Zaltario.UBase.UpdateEventHandler<Zaltario.UAssertionStore.AssertionDefinition> handler)
	{
        _schema._table_AssertionTypes.AddUpdateHandler (handler);
	}

	// Hook for deleting handlers.
public static void AddDeleteHandler(Schema _schema, Zaltario.UBase.DeleteEventHandler<Zaltario.UAssertionStore.AssertionDefinition> handler)
	{
        _schema._table_AssertionTypes.AddDeleteHandler (handler);
	}

/// <summary>
/// Insert, Update and Delete act within write_xact. Update and Delete pick the row by the cursor's
/// current RowId.
/// </summary>
public static void Insert(WriteTransaction xact, Zaltario.UAssertionStore.AssertionDefinition row)
{
 xact._schema._table_AssertionTypes.Insert(xact.write_xact, row);
}

public static void Update(WriteTransaction xact, Zaltario.UBase.ICursor<Zaltario.UAssertionStore.AssertionDefinition> cursor, Zaltario.UAssertionStore.AssertionDefinition row)
{
 xact._schema._table_AssertionTypes.Update(xact.write_xact, cursor.RowId, row);
}

public static void Delete(WriteTransaction xact, Zaltario.UBase.ICursor<Zaltario.UAssertionStore.AssertionDefinition> cursor)
{
 xact._schema._table_AssertionTypes.Delete(xact.write_xact, cursor.RowId);
}

/// <summary>
/// The Pending variants hand the table only the row or RowId and never a transaction; the
/// transaction serves only to reach the schema. ApplyPending is the one call among them that passes
/// write_xact to the table.
/// </summary>
public static void InsertPending(WriteTransaction xact, Zaltario.UAssertionStore.AssertionDefinition row)
{
 xact._schema._table_AssertionTypes.InsertPending(row);
}

public static void UpdatePending(WriteTransaction xact, Zaltario.UBase.ICursor<Zaltario.UAssertionStore.AssertionDefinition> cursor, Zaltario.UAssertionStore.AssertionDefinition row)
{
 xact._schema._table_AssertionTypes.UpdatePending(cursor.RowId, row);
}

public static void DeletePending(WriteTransaction xact, Zaltario.UBase.ICursor<Zaltario.UAssertionStore.AssertionDefinition> cursor)
{
 xact._schema._table_AssertionTypes.DeletePending(cursor.RowId);
}

public static void ApplyPending(WriteTransaction xact)
{
 xact._schema._table_AssertionTypes.ApplyPending(xact.write_xact);
}

/// <summary>
/// Cursor over the whole index. Its bounds are keys with no symbol, built with 1 below and 3 above,
/// while row keys from the projection carry 2.
/// </summary>
public static Zaltario.UBase.ICursor<Zaltario.UAssertionStore.AssertionDefinition> assertion_type_(ReadTransaction _xact)
{
return new UNET.TES.Cursor<Zaltario.UAssertionStore.AssertionDefinition,___lop_key_assertion_type_>(_xact._schema._index_table_AssertionTypes_assertion_type_, _xact._schema._table_AssertionTypes, new ___lop_key_assertion_type_(1), new ___lop_key_assertion_type_(3));
}

/// <summary>
/// Uses the same bound arguments as the overload above, with the given symbol stored in both bound
/// keys.
/// </summary>
public static Zaltario.UBase.ICursor<Zaltario.UAssertionStore.AssertionDefinition> assertion_type_(ReadTransaction _xact, Zaltario.UBase.Symbol assertion_type_)
{
return new UNET.TES.Cursor<Zaltario.UAssertionStore.AssertionDefinition,___lop_key_assertion_type_>(_xact._schema._index_table_AssertionTypes_assertion_type_, _xact._schema._table_AssertionTypes, new ___lop_key_assertion_type_(assertion_type_, 1), new ___lop_key_assertion_type_(assertion_type_, 3));
}

/// <summary>Key type definitions for Configuration.</summary>
internal struct ___lop_key_assertion_type_
{
/// <summary>
/// __prefix's first constructor argument records whether a symbol was supplied (0 without, 1 with),
/// together with the ushort passed in.
/// </summary>
internal UNET.TES.IndexPrefix __prefix;
 internal Zaltario.UBase.Symbol assertion_type_;
	internal ___lop_key_assertion_type_(ushort _prefix)
	{
 // Leaves the symbol at its default, so the key carries no assertion type.
 assertion_type_ = default(Zaltario.UBase.Symbol);
        __prefix = new UNET.TES.IndexPrefix(0, _prefix);
}
	internal ___lop_key_assertion_type_(Zaltario.UBase.Symbol assertion_type_, ushort _prefix)
	{
 this.assertion_type_ = assertion_type_;
        __prefix = new UNET.TES.IndexPrefix(1, _prefix);
}
}

internal struct ___lop_cmp_assertion_type_ : System.Collections.Generic.IComparer<___lop_key_assertion_type_>
{
/// <summary>
/// Compares Field(0) of the two prefixes first and returns the difference when it is nonzero. When
/// the two match but are not 2, the keys count as equal and the symbol is never looked at. Only
/// when both are 2 does it go on to compare assertion_type_ and then Field(1). Example: two such
/// keys with equal symbols and equal Field(1) return 0.
/// </summary>
public int Compare ( ___lop_key_assertion_type_ one,  ___lop_key_assertion_type_ other)
{
int CR;
// Returns a raw difference, so callers may rely only on its sign.
CR = one.__prefix.Field(0) - other.__prefix.Field(0);
if (CR != 0) return CR;
if (one.__prefix.Field(0) != 2 )
 { return 0; }
CR = one.assertion_type_.CompareTo(other.assertion_type_);
if (CR != 0) return CR;
CR = one.__prefix.Field(1) - other.__prefix.Field(1);
if (CR != 0) return CR;
return 0;
}
}
}

}
} // endnamespace
