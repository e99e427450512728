/*
 * Gives one handle on the UName%Naming service, usable either as a client or as a server over a
 * shared TES schema that holds an ObjectName table and, unless the schema is dataless, two indexes
 * on it. A client calls ConnectAsClient, which creates the connection and calls Sync, and then
 * uses the remote procedures. Each of them writes a Symbol naming the procedure, its arguments and
 * invocation data into a memory stream, invokes it through the client and unmarshals any result. A
 * server first registers converters with AddConverter, then calls ConnectAsServer, which may set
 * up persistence before creating the server object, and then calls Dispatch to serve requests.
 * Local transactions come from ReadTransaction and WriteTransaction, and Dispose or Disconnect
 * releases both the client and the server handles.
 */
namespace Zaltario.UName.Naming
{
using System;
using System.IO;
using System.Collections.Generic;
using Zaltario.UBase;
using UNET;
using TES = UNET.TES;
using UBinaryReader = UNET.Marshalling.UBinaryReader;
using UBinaryWriter = UNET.Marshalling.UBinaryWriter;

public class Schema : IConvertibleSchema, IDisposable {

  /// <summary>
  /// The TES schema everything else hangs off: the table and indexes are built on it, transactions
  /// wrap it, and the client, the persistence object, the conversion hook and the user handlers are
  /// all attached to it.
  /// </summary>
  internal TES.Schema _zd;

  /// <summary>
  /// Client connection, null until ConnectAsClient and again after Disconnect; every remote
  /// procedure throws ClientException while it is null, and AuthenticatedUser returns null.
  /// </summary>
  internal TES.Client _zc = null;
  /// <summary>
  /// Persistence object, created only when ConnectAsServer is called with persistent set to true;
  /// otherwise it stays unassigned.
  /// </summary>
  TES.Persistent _zp;
  /// <summary>
  /// Converters gathered by AddConverter; they reach persistence only once, in
  /// CreateSchemaContents, so converters added after ConnectAsServer are never passed on.
  /// </summary>
  List<SchemaConverter> _zl = null;
  /// <summary>
  /// Server object created by ConnectAsServer; Dispatch calls straight into it, and ReadTransaction
  /// accepts it in place of a client connection.
  /// </summary>
  _Server _zs = null;

  /// <summary>
  /// Backing field for ReadTransactionPreconditionOverride; false by default, so ReadTransaction
  /// checks its preconditions unless told otherwise.
  /// </summary>
  bool _rxpo = false;
  InvocationData _invd = null;


/// <summary>
/// Table of ObjectName rows, marshalled as a dictionary keyed by ulong; it is created in every
/// schema, dataless or not.
/// </summary>
internal TES.Table<ObjectName.RowType> _table_ObjectName;
/// <summary>
/// Index over each row's object_ and name_ fields, ordered by the matching comparer; left null when
/// the schema is dataless.
/// </summary>
internal TES.Index<ObjectName.RowType, ObjectName.___lop_key_object_name_> _index_table_ObjectName_object_name_;
/// <summary>
/// Index over each row's name_ field alone; also left null in a dataless schema.
/// </summary>
internal TES.Index<ObjectName.RowType, ObjectName.___lop_key_name_> _index_table_ObjectName_name_;
  /// <summary>
  /// A dataless schema gets the table but neither index, and later ReadTransaction throws on it
  /// unless overridden, while WriteTransaction returns null.
  /// </summary>
  public Schema(bool dataless) {
_zl = new List<SchemaConverter>();
    _zd = new UNET.TES.Schema(dataless);
_table_ObjectName = new UNET.TES.Table<ObjectName.RowType>(_zd, new TalreLio.Zaltario.UName.Naming.ObjectName.RowType(), new Zaltario.UBase.DictionaryMarshaller<ulong, TalreLio.System.UInt64, ObjectName.RowType, TalreLio.Zaltario.UName.Naming.ObjectName.RowType>());
// Each index is given a projection lambda that builds its key from a row, plus a comparer that
// orders those keys; both are created under the same dataless test, so either both exist or
// neither does.
if (true) {  if (!dataless) {  _index_table_ObjectName_object_name_ = new UNET.TES.Index<ObjectName.RowType, ObjectName.___lop_key_object_name_>(_table_ObjectName, new UNET.TES.Projection<ObjectName.RowType, ObjectName.___lop_key_object_name_>((ObjectName.RowType _x) => { return new ObjectName.___lop_key_object_name_(_x.object_, _x.name_, 2); }), new ObjectName.___lop_cmp_object_name_());
}  if (!dataless) {  _index_table_ObjectName_name_ = new UNET.TES.Index<ObjectName.RowType, ObjectName.___lop_key_name_>(_table_ObjectName, new UNET.TES.Projection<ObjectName.RowType, ObjectName.___lop_key_name_>((ObjectName.RowType _x) => { return new ObjectName.___lop_key_name_(_x.name_, 2); }), new ObjectName.___lop_cmp_name_());
}}  }

  /// <summary>
  /// When true, ReadTransaction skips both its dataless check and its connection check and builds
  /// the transaction regardless.
  /// </summary>
  public bool ReadTransactionPreconditionOverride { get { return _rxpo; } set { _rxpo = value; } }

  /// <summary>
  /// Asks the client connection for the authenticated user; returns null when not connected as a
  /// client, which includes an instance used only as a server.
  /// </summary>
  public ZeroedBinaryString AuthenticatedUser { get { if (_zc == null) return null; return _zc.GetAuthenticatedUser(); } }

  public InvocationData InvocationData { get { return _invd; } set { _invd = value; } }
  
  /// <summary>
  /// Disconnects through the virtual DisposeManaged, so a subclass that overrides it can release
  /// more before or after calling the base.
  /// </summary>
  public void Dispose() {
    DisposeManaged();
    GC.SuppressFinalize(this);
  }

  protected virtual void DisposeManaged() {
    Disconnect();
  }

  /// <summary>
  /// Disposes whichever of the client and server handles exist and clears both fields, so a second
  /// call does nothing more; afterwards remote procedures throw and ReadTransaction fails its
  /// connection check unless overridden.
  /// </summary>
  public void Disconnect() {
    if (_zc != null) _zc.Dispose();
    _zc = null;
    if (_zs != null) _zs.Dispose();
    _zs = null;
  }

  /// <summary>
  /// Builds a new conversion hook on each call and hooks it onto this instance's TES schema before
  /// returning it.
  /// </summary>
  public SchemaConversionHook GetHook() {
    SchemaConversionHook result = new SchemaConversionHook();
    result.Hook(_zd);
    return result;
  }

  /// <summary>
  /// Call before ConnectAsServer with persistent set to true; the list is read only when
  /// persistence is created.
  /// </summary>
  public void AddConverter(SchemaConverter converter) {
    _zl.Add(converter);
  }

  /// <summary>
  /// Checks run in order: a dataless schema throws first, then one with neither server nor client
  /// throws. For example, after ConnectAsServer the server handle alone lets this succeed. Setting
  /// ReadTransactionPreconditionOverride skips both checks.
  /// </summary>
  public ReadTransaction ReadTransaction() {
    if (!ReadTransactionPreconditionOverride && _zd.IsDataless())
      throw new ClientException("Attempt to create ReadTransaction on dataless schema", "UName%Naming");

    if (!ReadTransactionPreconditionOverride && _zs == null && _zc == null)
      throw new ClientException("Attempt to create ReadTransaction on disconnected schema", "UName%Naming");

    // The returned wrapper keeps a reference to this Schema as well as to the new TES read
    // transaction.
    return new ReadTransaction(new UNET.TES.ReadTransaction(_zd), this);
  }

  /// <summary>
  /// Unlike ReadTransaction, makes no connection check and does not throw here; on a dataless
  /// schema it returns null, so callers must check the result.
  /// </summary>
  public WriteTransaction WriteTransaction() {
    WriteTransaction result = null;

    if (!_zd.IsDataless())
      result = new WriteTransaction(new UNET.TES.WriteTransaction(_zd), this);

    return result;
  }

  public void ConnectAsClient() { ConnectAsClient(null); }
  /// <summary>
  /// A cell name is put in front of the service name with a % separator, so cell_name "east" gives
  /// "east%UName%Naming", and null gives plain "UName%Naming".
  /// </summary>
  public void ConnectAsClient(string cell_name) {
    string service_name = "UName%Naming";
    if (cell_name != null) service_name = cell_name + "%" + service_name;
    _zc = new UNET.TES.Client(_zd, service_name, true);
    // Sync is called here, before any remote procedure can be invoked through this instance.
    _zc.Sync();
  }
/// <summary>
/// Serves under the bare service name; persistence, if asked for, is set up before the server
/// object is created.
/// </summary>
public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version) {
    string service_name = "UName%Naming";
    CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
    _zs = new _Server(this, service_impl, service_name);
}

public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Zaltario.UCell.Cell cell) {
    // The cell's Id text is put in front of the service name, so an Id that prints as 7 gives
    // "7%UName%Naming".
    string service_name = cell.Id.ToString() + "%UName%Naming";
    CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
    _zs = new _Server(this, service_impl, service_name, cell);
}

  /// <summary>
  /// Does nothing unless persistent is true; then it creates persistence on the TES schema with the
  /// given major and minor versions, adds the gathered converters and initialises it under the
  /// service name.
  /// </summary>
  private void CreateSchemaContents(Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version) {
    if (persistent) {
      _zp = new TES.Persistent(_zd, 300U, schema_major_version, schema_minor_version);
      // Every converter is added before Init below, so Init runs with all of them registered.
      foreach (SchemaConverter converter in _zl) _zp.AddConverter(converter);

_zp.Init(service_name);
    }
  }

  /// <summary>
  /// Passes the timeout to the server object's Serve; ConnectAsServer must have run first, since
  /// the server field is null until then.
  /// </summary>
  public void Dispatch(int timeout) {
    _zs.Serve((int) timeout);
  }
/// <summary>
/// This and the next two methods register user handlers directly on the TES schema; no connection
/// state is checked.
/// </summary>
public void AddCommitHandler(CommitEventHandler handler) {
    _zd.AddUserCommitHandler(handler);
}

public void AddEstablishHandler(EstablishEventHandler handler) {
    _zd.AddUserEstablishHandler(handler);
}

public void AddInvalidHandler(InvalidEventHandler handler) {
    _zd.AddUserInvalidHandler(handler);
}

/// <summary>
/// Every remote procedure below follows one shape: throw if there is no client, write the
/// procedure's Symbol, then each argument in parameter order, then fresh invocation data into a
/// memory stream, invoke it, and throw ClientException if a null stream comes back. This one
/// returns nothing, so the reply is not read.
/// </summary>
public void insert_object_name(UObject obj, string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure insert_object_name on disconnected client schema", "UName%Naming");

        // Default-valued marshaller values; only their Marshall and Unmarshall methods are used.
        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        TalreLio.System.String _zzm_1;
        _zzm_1 = default(TalreLio.System.String);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_2 = default(TalreLio.Zaltario.UBase.Symbol);
        // The procedure name Symbol goes first, then obj, then name; changing this order changes
        // the bytes sent.
        _zzm_2.Marshall(_request, new Symbol("UName::Naming::insert_object_name")); _zzm_0.Marshall(_request, ref obj); _zzm_1.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_3;
        _zzm_3 = default(TalreLio.Zaltario.UBase.InvocationData);
        // Invocation data is made from the client connection on each call and follows the
        // arguments.
        _zzm_3.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        // A null stream is the only failure detected here; it is turned into a ClientException
        // naming the procedure.
        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of insert_object_name failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}

/// <summary>
/// Same request as insert_object_name under its own procedure symbol, but the reply is read and its
/// Boolean is returned.
/// </summary>
public bool try_insert_object_name(UObject obj, string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure try_insert_object_name on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        TalreLio.System.String _zzm_1;
        _zzm_1 = default(TalreLio.System.String);
        bool _outparm_0; TalreLio.System.Boolean _zzm_3; _zzm_3 = default(TalreLio.System.Boolean);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_4 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_4.Marshall(_request, new Symbol("UName::Naming::try_insert_object_name")); _zzm_0.Marshall(_request, ref obj); _zzm_1.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_5;
        _zzm_5 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_5.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _rawresponse = _zc.Invoke(_inparm, false);
        if (_rawresponse == null) throw new ClientException("Remote invocation of try_insert_object_name failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_rawresponse);
        // Reads one Boolean from the reply; that value is the result.
        _zzm_3.Unmarshall(_response, out _outparm_0);
    return _outparm_0;
}

/// <summary>
/// Same wire shape as insert_object_name, with no result read; only the procedure symbol differs.
/// </summary>
public void set_object_name(UObject obj, string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure set_object_name on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        TalreLio.System.String _zzm_1;
        _zzm_1 = default(TalreLio.System.String);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_2 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_2.Marshall(_request, new Symbol("UName::Naming::set_object_name")); _zzm_0.Marshall(_request, ref obj); _zzm_1.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_3;
        _zzm_3 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_3.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of set_object_name failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}

/// <summary>
/// Boolean-returning counterpart of set_object_name, reading its reply the same way as
/// try_insert_object_name.
/// </summary>
public bool try_set_object_name(UObject obj, string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure try_set_object_name on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        TalreLio.System.String _zzm_1;
        _zzm_1 = default(TalreLio.System.String);
        bool _outparm_0; TalreLio.System.Boolean _zzm_3; _zzm_3 = default(TalreLio.System.Boolean);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_4 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_4.Marshall(_request, new Symbol("UName::Naming::try_set_object_name")); _zzm_0.Marshall(_request, ref obj); _zzm_1.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_5;
        _zzm_5 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_5.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _rawresponse = _zc.Invoke(_inparm, false);
        if (_rawresponse == null) throw new ClientException("Remote invocation of try_set_object_name failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_rawresponse);
        _zzm_3.Unmarshall(_response, out _outparm_0);
    return _outparm_0;
}

/// <summary>
/// Sends the whole dictionary as a single marshalled argument after the procedure symbol, and
/// returns the Boolean read from the reply; an empty dictionary is still marshalled and sent.
/// </summary>
public bool set_object_names(SortedDictionary<UObject, string> objects) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure set_object_names on disconnected client schema", "UName%Naming");

        TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject, string, TalreLio.System.String> _zzm_0;
        _zzm_0 = default(TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject, string, TalreLio.System.String>);
        bool _outparm_0; TalreLio.System.Boolean _zzm_2; _zzm_2 = default(TalreLio.System.Boolean);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_3 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_3.Marshall(_request, new Symbol("UName::Naming::set_object_names")); _zzm_0.Marshall(_request, ref objects);

        TalreLio.Zaltario.UBase.InvocationData _zzm_4;
        _zzm_4 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_4.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _rawresponse = _zc.Invoke(_inparm, false);
        if (_rawresponse == null) throw new ClientException("Remote invocation of set_object_names failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_rawresponse);
        _zzm_2.Unmarshall(_response, out _outparm_0);
    return _outparm_0;
}

/// <summary>
/// Removes by object and name together; same request shape as insert_object_name, with no result
/// read.
/// </summary>
public void remove_object_name(UObject obj, string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure remove_object_name on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        TalreLio.System.String _zzm_1;
        _zzm_1 = default(TalreLio.System.String);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_2 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_2.Marshall(_request, new Symbol("UName::Naming::remove_object_name")); _zzm_0.Marshall(_request, ref obj); _zzm_1.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_3;
        _zzm_3 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_3.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of remove_object_name failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}

/// <summary>
/// Sends only the object after the procedure symbol; no result is read.
/// </summary>
public void remove_object(UObject obj) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure remove_object on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_1 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_1.Marshall(_request, new Symbol("UName::Naming::remove_object")); _zzm_0.Marshall(_request, ref obj);

        TalreLio.Zaltario.UBase.InvocationData _zzm_2;
        _zzm_2 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_2.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of remove_object failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}

/// <summary>
/// Sends the set as one marshalled argument after the procedure symbol; no result is read.
/// </summary>
public void remove_objects(SortedSet<UObject> objects) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure remove_objects on disconnected client schema", "UName%Naming");

        TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject> _zzm_0;
        _zzm_0 = default(TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_1 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_1.Marshall(_request, new Symbol("UName::Naming::remove_objects")); _zzm_0.Marshall(_request, ref objects);

        TalreLio.Zaltario.UBase.InvocationData _zzm_2;
        _zzm_2 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_2.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of remove_objects failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}

/// <summary>
/// Sends only the name after the procedure symbol; no result is read.
/// </summary>
public void remove_name(string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure remove_name on disconnected client schema", "UName%Naming");

        TalreLio.System.String _zzm_0;
        _zzm_0 = default(TalreLio.System.String);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_1 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_1.Marshall(_request, new Symbol("UName::Naming::remove_name")); _zzm_0.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_2;
        _zzm_2 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_2.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of remove_name failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}

/// <summary>
/// Sends the name and returns the set of objects unmarshalled from the reply.
/// </summary>
public SortedSet<UObject> get_objects(string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure get_objects on disconnected client schema", "UName%Naming");

        TalreLio.System.String _zzm_0;
        _zzm_0 = default(TalreLio.System.String);
        SortedSet<UObject> _outparm_0; TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject> _zzm_2; _zzm_2 = default(TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_3 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_3.Marshall(_request, new Symbol("UName::Naming::get_objects")); _zzm_0.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_4;
        _zzm_4 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_4.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _rawresponse = _zc.Invoke(_inparm, false);
        if (_rawresponse == null) throw new ClientException("Remote invocation of get_objects failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_rawresponse);
        _zzm_2.Unmarshall(_response, out _outparm_0);
    return _outparm_0;
}

/// <summary>
/// Request and reply have the same shape as get_objects; only the procedure symbol differs, so any
/// difference in results comes from the server.
/// </summary>
public SortedSet<UObject> match_objects(string name) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure match_objects on disconnected client schema", "UName%Naming");

        TalreLio.System.String _zzm_0;
        _zzm_0 = default(TalreLio.System.String);
        SortedSet<UObject> _outparm_0; TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject> _zzm_2; _zzm_2 = default(TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_3 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_3.Marshall(_request, new Symbol("UName::Naming::match_objects")); _zzm_0.Marshall(_request, ref name);

        TalreLio.Zaltario.UBase.InvocationData _zzm_4;
        _zzm_4 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_4.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _rawresponse = _zc.Invoke(_inparm, false);
        if (_rawresponse == null) throw new ClientException("Remote invocation of match_objects failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_rawresponse);
        _zzm_2.Unmarshall(_response, out _outparm_0);
    return _outparm_0;
}

/// <summary>
/// Sends the object and returns the set of name strings unmarshalled from the reply.
/// </summary>
public SortedSet<string> get_names(UObject obj) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure get_names on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.UObject _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.UObject);
        SortedSet<string> _outparm_0; TalreLio.System.Collections.Generic.SortedSet<string, TalreLio.System.String> _zzm_2; _zzm_2 = default(TalreLio.System.Collections.Generic.SortedSet<string, TalreLio.System.String>);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_3 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_3.Marshall(_request, new Symbol("UName::Naming::get_names")); _zzm_0.Marshall(_request, ref obj);

        TalreLio.Zaltario.UBase.InvocationData _zzm_4;
        _zzm_4 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_4.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _rawresponse = _zc.Invoke(_inparm, false);
        if (_rawresponse == null) throw new ClientException("Remote invocation of get_names failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_rawresponse);
        _zzm_2.Unmarshall(_response, out _outparm_0);
    return _outparm_0;
}

/// <summary>
/// Two Symbols are written: first the procedure name, then the type argument, followed by the
/// dictionary; the reply is not read.
/// </summary>
public void set_type_names(Symbol type, SortedDictionary<UObject, string> objects) {
        if (_zc == null)
          throw new ClientException("Attempt to invoke remote procedure set_type_names on disconnected client schema", "UName%Naming");

        TalreLio.Zaltario.UBase.Symbol _zzm_0;
        _zzm_0 = default(TalreLio.Zaltario.UBase.Symbol);
        TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject, string, TalreLio.System.String> _zzm_1;
        _zzm_1 = default(TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject, string, TalreLio.System.String>);
        MemoryStream _inparm = new MemoryStream();
        BinaryWriter _request = new UBinaryWriter(_inparm);
        TalreLio.Zaltario.UBase.Symbol _zzm_2 = default(TalreLio.Zaltario.UBase.Symbol);
        _zzm_2.Marshall(_request, new Symbol("UName::Naming::set_type_names")); _zzm_0.Marshall(_request, ref type); _zzm_1.Marshall(_request, ref objects);

        TalreLio.Zaltario.UBase.InvocationData _zzm_3;
        _zzm_3 = default(TalreLio.Zaltario.UBase.InvocationData);
        _zzm_3.Marshall(_request, TES.InvocationDataFactory.CreateInvocationData(_zc));

        Stream _outparm = _zc.Invoke(_inparm, false);
        if (_outparm == null) throw new ClientException("Remote invocation of set_type_names failed", "UName%Naming");
        BinaryReader _response = new UBinaryReader(_outparm);

}


}
}
