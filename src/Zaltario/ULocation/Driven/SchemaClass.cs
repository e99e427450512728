using System;
using System.IO;
using System.Collections.Generic;
using UNET.Services;
using Zaltario.UBase;
using Zaltario.UCell;
using TalreLio.Zaltario.ULocation.Driven;
using UNET.TES;

#pragma warning disable CS1591

namespace Zaltario.ULocation.Driven
{

#pragma warning restore CS1591

/** \addtogroup ULocation_Driven
 *  @{
 */

/**
 ** Stores a connection, either server or client, to the ZaltarioViz::ULocation::Driven
 ** schema. Create transactions to perform communication.
 **/
public class Schema : IDisposable, IConvertibleSchema
{

  /// <summary>
  /// The Schema type is consulted in every mode. The client field _zc is set only by
  /// ConnectAsClient, and _zs is set only by ConnectAsServer.
  /// </summary>
  internal UNET.TES.Schema _zd;
  internal UNET.TES.Client _zc;
  private UNET.TES.Persistent _zp;
  private List<SchemaConverter> _zl;
  /// <summary>
  /// This field stays null until ConnectAsServer runs. Dispatch and the ReadTransaction checks
  /// depend on that.
  /// </summary>
  private _Server _zs;

  private bool _rxpo = false;
  /**
   ** Indicates whether `Schema.ReadTransaction` can ignore preconditions
   ** and create a transaction on a schema that is dataless or
   ** disconnected.
   ** Use with caution, and only for a schema in which you are only
   ** interested in, for instance, the commit events.
   **/
  public bool ReadTransactionPreconditionOverride
  { get { return _rxpo; }
    set {  _rxpo = value;}
  }

  /** Retrieve the authenticated username used to connect the schema, or null when not connected as a client. **/
  public ZeroedBinaryString AuthenticatedUser
  { get { if (_zc == null) return null; else return _zc.GetAuthenticatedUser(); } }

  private InvocationData _invd;
  /** Set or get the invocation data held by this schema connection. **/
  public InvocationData InvocationData
  { set { _invd = value; } get { return _invd; } }

  /// <summary>
  /// The table always exists, but its two indexes are built only for a schema that is not dataless.
  /// Cursors on a dataless schema therefore get null indexes.
  /// </summary>
  internal Table<IsDrivenBy.RowType> _table_IsDrivenBy;
  internal Index<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driven_> _index_table_IsDrivenBy_driven_;
  internal Index<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driver_> _index_table_IsDrivenBy_driver_;
  /** Construct a schema with no data.
   ** Used for constructing ReadTransaction and WriteTransaction
   ** objects for comparison only. **/
  public Schema(bool dataless) {
    _zl = new List<SchemaConverter>();
    _zd = new UNET.TES.Schema(dataless);
    // The inheritance assertions are registered before Globalise, so the globalised hierarchy
    // includes them.
    Inheritance.Assert("ULocation::Cell","UBase::Object");
    Inheritance.Assert("ULocation::Cell","UCell::Cell");
    Inheritance.Assert("ULocation::FallbackObject","UBase::Object");
    Zaltario.UBase.Inheritance.Globalise();
    _table_IsDrivenBy = new Table<IsDrivenBy.RowType> (_zd, new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType(), new Zaltario.UBase.DictionaryMarshaller<ulong, TalreLio.System.UInt64, IsDrivenBy.RowType, TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType>());
    // The index is skipped on a dataless schema. Such a schema only supplies transactions for
    // comparison, so it is never scanned.
    if (!dataless)
      _index_table_IsDrivenBy_driven_
          = new Index<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driven_>(_table_IsDrivenBy,
                new Projection<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driven_>
                (
                 delegate(IsDrivenBy.RowType _x) {
                   // Keys projected from stored rows pass 2 as their last argument. Cursor bounds
                   // pass 1 and 3, so every row key sorts strictly between a lower and an upper
                   // bound.
                   return new IsDrivenBy.___lop_key_driven_(_x.driven_,2);
                 }
                ),
                new IsDrivenBy.___lop_cmp_driven_());
    if (!dataless)
      _index_table_IsDrivenBy_driver_
          = new Index<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driver_>(_table_IsDrivenBy,
                new Projection<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driver_>
                (
                 delegate(IsDrivenBy.RowType _x) {
                   return new IsDrivenBy.___lop_key_driver_(_x.driver_,2);
                 }
                ),
                new IsDrivenBy.___lop_cmp_driver_());
  }

  public void Dispose() {
    DisposeManaged();
    GC.SuppressFinalize(this);
  }
  
  protected virtual void DisposeManaged() {
    Disconnect();
  }

  /** Close any existing connections **/
  public void Disconnect() {
    // The assignment after the if always runs, so _zc is null afterwards whether or not a client
    // existed. This makes Disconnect safe to call twice.
    if (_zc != null) _zc.Dispose(); _zc = null;
    if (_zs != null) _zs.Dispose(); _zs = null;
  }

  /** Creates an opaque (and disposable) object which can later be used to hook-in any schema-modification callbacks. **/
  public SchemaConversionHook GetHook() {
    SchemaConversionHook hook = new SchemaConversionHook();
    hook.Hook(_zd);
    return hook;
  }

  /** Add a schema hook that will be server-side installed by `ConnectAsServer`
   ** with a Persistent store. **/
  public void AddConverter(SchemaConverter converter) {
    _zl.Add(converter);
  }

  /** Start a new read transaction **/
  public ReadTransaction ReadTransaction() {
    // Both checks can be bypassed by ReadTransactionPreconditionOverride. The transaction is then
    // created even with no data or connection behind it.
    if (!_rxpo && _zd.IsDataless())
      throw new UBase.ClientException("Attempt to create ReadTransaction on dataless schema", "ULocation%Driven");
    // A schema counts as connected when it holds either a client or a server.
    if (!_rxpo && _zs == null && _zc == null)
      throw new UBase.ClientException("Attempt to create ReadTransaction on disconnected schema", "ULocation%Driven");
    return new ReadTransaction(
        new UNET.TES.ReadTransaction(_zd), this);
  }

  /** Start a new transaction that supports updates 
   * @return A new WriteTransaction, or null if the schema is dataless
   **/
  public WriteTransaction WriteTransaction() {
    WriteTransaction xact = null;
    // Unlike ReadTransaction, this method does not throw on a dataless schema. It returns null
    // instead, so callers must check the result.
    if (!_zd.IsDataless())
      xact = new WriteTransaction(
        new UNET.TES.WriteTransaction(_zd), this);
    return xact;
  }

  /** Connect with default connection parameters. The default name of the remote TES service schema
   ** is `ULocation%Driven`. `ConnectAsClient()` is equivalent to `ConnectAsClient(null)` **/
  public void ConnectAsClient() { ConnectAsClient(null); }

  /** Connect with default connection parameters and specify the cell name.
   ** @param cell_name The cell name (e.g. 5). A `cell_name` of `null` is equivalent
   **  to calling `ConnectAsClient()` **/
  public void ConnectAsClient(string cell_name) {
    string service_name = "ULocation%Driven";
    // A cell name is prefixed with a separator. For example, cell "5" gives the service name
    // "5%ULocation%Driven", while null keeps "ULocation%Driven".
    if (cell_name != null) {
      service_name = cell_name + '%' + service_name;
    }
    _zc = new UNET.TES.Client(_zd,
        service_name, true);
    // Sync runs right after the client is created, so the constructor returns only after this call
    // completes.
    _zc.Sync();
  }

  /** Connect an implementation and start serving remote clients. Server implementations
   ** must inherit ZaltarioViz::ULocation::Driven::Server and implement the
   ** pure virtual procedures.
   ** The default name of the remote schema is `ULocation%Driven`.
   ** @param service_impl Your implementation object. Must not be null.
   ** @param persistent Specifies whether a local database should be
   ** maintained for persistence, managed by UNET.TES.Persistent.
   ** @param schema_major_version If `persistent` is true, this parameter
   ** is the major version of the database schema.
   ** @param schema_minor_version If `persistent` is true,
   ** this is the minor version of the database schema.
   ** **/
  public void ConnectAsServer(Server service_impl,bool persistent, uint schema_major_version,uint schema_minor_version)
  { string service_name = "ULocation%Driven";
    // Persistence is set up before the server object is created, so the store is initialised under
    // the same service name the server will use.
    CreateSchemaContents(service_impl,persistent,service_name,schema_major_version,schema_minor_version);
    _zs = new _Server(this,service_impl,service_name);
  }
  
  /** As above, with the service schema name of the form `cell_id%ULocation%Driven`. **/
  public void ConnectAsServer(Server service_impl,bool persistent, uint schema_major_version,uint schema_minor_version,Zaltario.UCell.Cell cell) {
    // The cell form builds the name from the cell id. For example, id 7 gives
    // "7%ULocation%Driven".
    string service_name = cell.Id.ToString()+"%ULocation%Driven";
    CreateSchemaContents(service_impl,persistent,service_name,schema_major_version,schema_minor_version);
	_zs = new _Server(this,service_impl,service_name,cell);
  }

  private void CreateSchemaContents(Server service_impl,bool persistent, string service_name,uint schema_major_version,uint schema_minor_version)
  {
    // Converters are copied into the store only here. A converter added with AddConverter after
    // ConnectAsServer is never installed.
    if (persistent) {
      // The store is created only when persistence is requested, so _zp stays null for a
      // non-persistent server.
      _zp = new UNET.TES.Persistent(_zd, 300, schema_major_version, schema_minor_version);
      foreach (SchemaConverter converter in _zl)
        _zp.AddConverter(converter);
      // Init runs after every converter has been added, so the converters are present when the
      // store is initialised.
      _zp.Init(service_name);
    }
  }

  /** Wait for transactions or requests on a server connection, waiting a maximum of `timeout`.
   ** @param timeout maximum time to wait
   **/
  public void Dispatch(int timeout) {
    // This requires a prior ConnectAsServer, because _zs is null on a client or unconnected
    // schema.
    _zs.Serve(timeout);
  }

  /** Install a callback to act on a commit event. **/
  public void AddCommitHandler(CommitEventHandler handler) {
    _zd.AddUserCommitHandler(handler);
  }

  /** Install a callback that is called when the connection is established. **/
  public void AddEstablishHandler(EstablishEventHandler handler) {
    _zd.AddUserEstablishHandler(handler);
  }

  /** Install a callback that is called when the connection is lost. **/
  public void AddInvalidHandler(InvalidEventHandler handler) {
    _zd.AddUserInvalidHandler(handler);
  }

    /** ZaltarioViz::ULocation::Driven::Schema::set_driven_object:
    * \brief Generated from the schema file.
    * Call set_driven_object in the remote (or local) service.
    **/
  public bool set_driven_object(IsDrivenBy.RowType r) {
    // Remote procedures need the client connection, so a schema connected only as a server throws
    // here as well.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure set_driven_object on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    // The message order is procedure symbol, then arguments, then invocation data. The receiving
    // side reads them in that order, so it must not change.
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::set_driven_object"));
    new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType().Marshall(___lop_data, ref r);
    // Fresh invocation data is built from the client on every call. The InvocationData property of
    // this schema is not used here.
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    // A null stream means the invocation itself failed, and that is raised as an exception. A
    // false return value means the service answered and rejected the request.
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of set_driven_object failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    // The reply is read as a single boolean, which is the whole result of the procedure.
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

    /** ZaltarioViz::ULocation::Driven::Schema::remove_driven_object:
    * \brief Generated from the schema file.
    * Call remove_driven_object in the remote (or local) service.
    **/
  public bool remove_driven_object(Zaltario.UBase.UObject driven) {
    // This follows the same framing as set_driven_object, with a single object argument in place
    // of a row.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure remove_driven_object on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::remove_driven_object"));
    new TalreLio.Zaltario.UBase.UObject().Marshall(___lop_data, ref driven);
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of remove_driven_object failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

    /** ZaltarioViz::ULocation::Driven::Schema::remove_driver_object:
    * \brief Generated from the schema file.
    * Call remove_driver_object in the remote (or local) service.
    **/
  public bool remove_driver_object(Zaltario.UBase.UObject driver) {
    // This follows the same framing as set_driven_object, with the driver object as the only
    // argument.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure remove_driver_object on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::remove_driver_object"));
    new TalreLio.Zaltario.UBase.UObject().Marshall(___lop_data, ref driver);
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of remove_driver_object failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

    /** ZaltarioViz::ULocation::Driven::Schema::remove_object:
    * \brief Generated from the schema file.
    * Call remove_object in the remote (or local) service.
    **/
  public bool remove_object(Zaltario.UBase.UObject obj) {
    // This follows the same framing as set_driven_object, with the object as the only argument.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure remove_object on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::remove_object"));
    new TalreLio.Zaltario.UBase.UObject().Marshall(___lop_data, ref obj);
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of remove_object failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

    /** ZaltarioViz::ULocation::Driven::Schema::assert_driven:
    * \brief Generated from the schema file.
    * Call assert_driven in the remote (or local) service.
    **/
  public bool assert_driven(IsDrivenBy.RowType r) {
    // This follows the same framing as set_driven_object, with a whole row as the argument.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure assert_driven on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::assert_driven"));
    new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType().Marshall(___lop_data, ref r);
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of assert_driven failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

    /** ZaltarioViz::ULocation::Driven::Schema::retract_driven:
    * \brief Generated from the schema file.
    * Call retract_driven in the remote (or local) service.
    **/
  public bool retract_driven(IsDrivenBy.RowType r) {
    // This follows the same framing as set_driven_object, with a whole row as the argument.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure retract_driven on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::retract_driven"));
    new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType().Marshall(___lop_data, ref r);
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of retract_driven failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

    /** ZaltarioViz::ULocation::Driven::Schema::assert_driven_batch:
    * \brief Generated from the schema file.
    * Call assert_driven_batch in the remote (or local) service.
    **/
  public bool assert_driven_batch(List<IsDrivenBy.RowType> r) {
    // The whole list is marshalled as one argument, and the single boolean reply covers the entire
    // batch.
    if (_zc == null) throw new UBase.ClientException("Attempt to invoke remote procedure assert_driven_batch on disconnected client schema", "ULocation%Driven");
    MemoryStream ___lop_message = new System.IO.MemoryStream();
    BinaryWriter ___lop_data = new UNET.Marshalling.UBinaryWriter(___lop_message);
    new TalreLio.Zaltario.UBase.Symbol().Marshall(___lop_data,new Zaltario.UBase.Symbol("ULocation::Driven::assert_driven_batch"));
    new TalreLio.System.Collections.Generic.List<IsDrivenBy.RowType , TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType>().Marshall(___lop_data, ref r);
    new TalreLio.Zaltario.UBase.InvocationData().Marshall(___lop_data, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
    Stream ___lop_result = _zc.Invoke(___lop_message,false);
    if (___lop_result == null) throw new UBase.ClientException("Remote invocation of assert_driven_batch failed", "ULocation%Driven");
    BinaryReader ___lop_loaddata = new UNET.Marshalling.UBinaryReader(___lop_result);
    bool ___lop_condition; new TalreLio.System.Boolean().Unmarshall(___lop_loaddata, out ___lop_condition);
    return ___lop_condition;
  }

} // class Schema

#pragma warning restore CS1591

/** \brief Class to manage read and write transactions 
 **/
public class ReadTransaction
  : IDisposable
{
  /// <summary>
  /// This refers back to the owning Schema, which the static table operations use to reach the
  /// table and its indexes.
  /// </summary>
  internal Schema _zd;

  internal UNET.TES.ReadTransaction read_xact;

  internal ReadTransaction(UNET.TES.ReadTransaction read_xact, Schema _zd) {
    this.read_xact = read_xact;
    this._zd = _zd;
  }

  /** Dispose of the underlying transaction. You could use it like this:
   * \code
   * using (schema_object.ReadTransaction()) {
   * ...
   * }
   * \endcode
   **/
  virtual public void Dispose() {
    // For a WriteTransaction this field is null. That is why the derived class overrides Dispose
    // without calling this one.
    read_xact.Dispose();
  }
} // class ReadTransaction

/** \brief Class to manage write transactions
 **/
public class WriteTransaction
  : ReadTransaction
{
  internal UNET.TES.WriteTransaction write_xact;

  /// <summary>
  /// The base receives null for the read transaction. Every read and write on this object goes
  /// through write_xact instead.
  /// </summary>
  internal WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _zd) : base(null,_zd) {
    this.write_xact = write_xact;
  }

  /// Dispose of the underlying write transaction
  ///
  /// \sa ReadTransaction::Dispose
  public override void Dispose() {
    // Only the write transaction is disposed, because the base read_xact is null for this type.
    write_xact.Dispose();
  }

  public void Commit() {
    write_xact.Commit();
  }

  public void Rollback() {
    write_xact.Rollback();
  }
} // class WriteTransaction

#pragma warning disable CS1591

/** Represented by the ZaltarioViz::ULocation::Driven::IsDrivenBy table
 **/
public class IsDrivenBy
{
  internal IsDrivenBy() {
  }

  /** The underlying representation of a row of the IsDrivenBy table.
   ** \brief Contains:
   ** * ZaltarioViz::ULocation::Driven::IsDrivenBy::driven_
   ** * ZaltarioViz::ULocation::Driven::IsDrivenBy::driver_
   ** * ZaltarioViz::ULocation::Driven::IsDrivenBy::transform_
   **/
public struct RowType {
    ///  UObject driven_ is driven by UObject driver_ with transform transform_
    /// Defines a transformation from the driver UObject's space to that of
    /// the driven UObject. The type of transformation to be applied is defined
    /// within the driven object. Initially this will always be a translation,
    /// but the arrival of further location engines or object types (e.g. with
    /// gyroscopes) may require additional transform types, including possibly
    /// complex non-linear transforms.
    public Zaltario.UBase.UObject driven_;

    /// UObject driven_ is driven by UObject driver_ with transform transform_
    /// Defines a transformation from the driver UObject's space to that of
    /// the driven UObject. The type of transformation to be applied is defined
    /// within the driven object. Initially this will always be a translation,
    /// but the arrival of further location engines or object types (e.g. with
    /// gyroscopes) may require additional transform types, including possibly
    /// complex non-linear transforms.
    public Zaltario.UBase.UObject driver_;

    /// UObject driven_ is driven by UObject driver_ with transform transform_
    /// Defines a transformation from the driver UObject's space to that of
    /// the driven UObject. The type of transformation to be applied is defined
    /// within the driven object. Initially this will always be a translation,
    /// but the arrival of further location engines or object types (e.g. with
    /// gyroscopes) may require additional transform types, including possibly
    /// complex non-linear transforms.
    public Transform transform_;

    // Constructors
    public RowType(Zaltario.UBase.UObject driven_, Zaltario.UBase.UObject driver_, Transform transform_) {
      this.driven_ = driven_;
      this.driver_ = driver_;
      this.transform_ = transform_;
    }
  }

  /// <summary>
  /// The key holds an IndexPrefix alongside the object. The comparer orders on the prefix fields
  /// first and looks at driven_ only when the first field is 2.
  /// </summary>
  internal struct ___lop_key_driven_ {
    internal UNET.TES.IndexPrefix __prefix;
    internal Zaltario.UBase.UObject driven_;

    /// <summary>
    /// The constructor without an object leaves driven_ at its default. That is enough for bounds,
    /// because such keys are ordered by the prefix alone.
    /// </summary>
    internal ___lop_key_driven_(ushort _prefix) {
      driven_ = default(Zaltario.UBase.UObject);
      __prefix = new UNET.TES.IndexPrefix(0, _prefix);
    }

    internal ___lop_key_driven_(Zaltario.UBase.UObject driven_, ushort _prefix) {
      this.driven_ = driven_;
      __prefix = new UNET.TES.IndexPrefix(1, _prefix);
    }
  }

  internal struct ___lop_cmp_driven_ : IComparer<IsDrivenBy.___lop_key_driven_> {
    public int Compare(IsDrivenBy.___lop_key_driven_ one, IsDrivenBy.___lop_key_driven_ other) {
      // The prefix is compared before the object, so keys that differ in the prefix are never
      // ordered by driven_.
      int c = one.__prefix.Field(0) - other.__prefix.Field(0);
      if (c != 0) return c;
      // When the first field is not 2, equal prefixes compare as equal without touching driven_.
      // This avoids comparing default objects in unkeyed bounds.
      if (one.__prefix.Field(0) != 2) return 0;
      c = one.driven_.CompareTo(other.driven_);
      if (c != 0) return c;
      // Equal objects are then ordered by the second prefix field. This lets the bounds built with
      // 1 and 3 bracket a row key built with 2.
      c = one.__prefix.Field(1) - other.__prefix.Field(1);
      if (c != 0) return c;
      return 0;
    }
  }

  /// <summary>
  /// This key has the same layout and ordering rules as the driven key, but on driver_.
  /// </summary>
  internal struct ___lop_key_driver_ {
    internal UNET.TES.IndexPrefix __prefix;
    internal Zaltario.UBase.UObject driver_;

    internal ___lop_key_driver_(ushort _prefix) {
      driver_ = default(Zaltario.UBase.UObject);
      __prefix = new UNET.TES.IndexPrefix(0, _prefix);
    }

    internal ___lop_key_driver_(Zaltario.UBase.UObject driver_, ushort _prefix) {
      this.driver_ = driver_;
      __prefix = new UNET.TES.IndexPrefix(1, _prefix);
    }
  }

  internal struct ___lop_cmp_driver_ : IComparer<IsDrivenBy.___lop_key_driver_> {
    public int Compare(IsDrivenBy.___lop_key_driver_ one, IsDrivenBy.___lop_key_driver_ other) {
      // This comparer uses the same three-step ordering as the driven comparer: prefix first, then
      // object, then second prefix field.
      int c = one.__prefix.Field(0) - other.__prefix.Field(0);
      if (c != 0) return c;
      if (one.__prefix.Field(0) != 2) return 0;
      c = one.driver_.CompareTo(other.driver_);
      if (c != 0) return c;
      c = one.__prefix.Field(1) - other.__prefix.Field(1);
      if (c != 0) return c;
      return 0;
    }
  }

  /// Install a callback that will be synchronously called on a committed transaction involving ZaltarioViz::ULocation::Driven::IsDrivenBy table row insertions.
  /// Callbacks must adhere to the InsertEventHandler delegate signature.
  public static void AddInsertHandler(Schema _schema,InsertEventHandler<IsDrivenBy.RowType> handler) {
    // Handlers are attached to the schema's table and run synchronously when a transaction is
    // committed.
    _schema._table_IsDrivenBy.AddInsertHandler(handler);
  }
  /// Install a callback that will be synchronously called on a committed transaction involving ZaltarioViz::ULocation::Driven::IsDrivenBy table row updates.
  /// Callbacks must adhere to the UpdateEventHandler delegate signature.
  public static void AddUpdateHandler(Schema _schema,UpdateEventHandler<IsDrivenBy.RowType> handler) {
    _schema._table_IsDrivenBy.AddUpdateHandler(handler);
  }
  /// Install a callback that will be synchronously called on a committed transaction involving ZaltarioViz::ULocation::Driven::IsDrivenBy table row deletions.
  /// Callbacks must adhere to the DeleteEventHandler delegate signature.
  public static void AddDeleteHandler(Schema _schema, DeleteEventHandler<IsDrivenBy.RowType> handler) {
    _schema._table_IsDrivenBy.AddDeleteHandler(handler);
  }
/**
 ** Insert row into ZaltarioViz::ULocation::Driven::IsDrivenBy table
 **/
public static /* L.Op:virtual_T */ void Insert(WriteTransaction xact, IsDrivenBy.RowType row) {
   xact._zd._table_IsDrivenBy.Insert(xact.write_xact, row);
    }

/**
 ** Update existing row in ZaltarioViz::ULocation::Driven::IsDrivenBy row pointed to by 'cursor' with row
 **/
public static /* L.Op:virtual_T */ void Update(WriteTransaction xact, Zaltario.UBase.ICursor<IsDrivenBy.RowType> cursor, IsDrivenBy.RowType row) {
   // The row is located by the cursor's RowId, so the cursor must come from this table and still
   // point at the row.
   xact._zd._table_IsDrivenBy.Update(xact.write_xact, cursor.RowId, row);
    }

/**
 ** Removes row pointed to by `cursor`
 ** (which may no longer be valid after this call). The row must have been previously obtained from the
 ** cursor.
 **/
public static /* L.Op:virtual_T */ void Delete(WriteTransaction xact, Zaltario.UBase.ICursor<IsDrivenBy.RowType> cursor) {
   // The cursor's RowId identifies the row. After the call the cursor may no longer be valid.
   xact._zd._table_IsDrivenBy.Delete(xact.write_xact, cursor.RowId);
    }
/**
 ** Insert row into ZaltarioViz::ULocation::Driven::IsDrivenBy table change list, but don't apply changes until ApplyPending is executed
 **/
public static /* L.Op:virtual_T */ void InsertPending(WriteTransaction xact, IsDrivenBy.RowType row) {
   // Pending operations do not take the write transaction. Nothing reaches the table until
   // ApplyPending is called with a transaction.
   xact._zd._table_IsDrivenBy.InsertPending(row);
    }

/**
 ** Update existing row in ZaltarioViz::ULocation::Driven::IsDrivenBy row pointed to by `cursor` with row.
 ** in change list but don't apply changes until ApplyPending is executed
 **/
public static /* L.Op:virtual_T */ void UpdatePending(WriteTransaction xact, Zaltario.UBase.ICursor<IsDrivenBy.RowType> cursor, IsDrivenBy.RowType row) {
   xact._zd._table_IsDrivenBy.UpdatePending(cursor.RowId, row);
    }

/**
 ** Removes row pointed to by `cursor` 
 ** (which may no longer be valid after this call). Adds delete to change list, but doesn't apply changes 
 ** until ApplyPending is executed
 **/
public static /* L.Op:virtual_T */ void DeletePending(WriteTransaction xact, Zaltario.UBase.ICursor<IsDrivenBy.RowType> cursor) {
   xact._zd._table_IsDrivenBy.DeletePending(cursor.RowId);
    }
/**
 ** Apply pending changes to table as a new change list
 **/
public static /* L.Op:virtual_T */ void ApplyPending(WriteTransaction xact) {
   // All queued inserts, updates and deletes are applied together here under the given write
   // transaction.
   xact._zd._table_IsDrivenBy.ApplyPending(xact.write_xact);
    }

/**
 ** Returns a cursor to iterate over rows of driven_ table
 **/
public static /* L.Op:virtual_T */  Zaltario.UBase.ICursor<IsDrivenBy.RowType> driven_(ReadTransaction _xact) {
    // The bounds built with 1 and 3 enclose every row key, which is built with 2, so this cursor
    // walks the whole table in driven order.
    return new UNET.TES.Cursor<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driven_>(_xact._zd._index_table_IsDrivenBy_driven_, _xact._zd._table_IsDrivenBy, new IsDrivenBy.___lop_key_driven_(1),new IsDrivenBy.___lop_key_driven_(3));
        }

/**
 ** Returns a cursor to iterate over rows of driven_ table with driven_= driven_
 **/
public static /* L.Op:virtual_T */  Zaltario.UBase.ICursor<IsDrivenBy.RowType> driven_(ReadTransaction _xact,Zaltario.UBase.UObject driven_) {
    // Both bounds carry the same object, so only rows whose driven_ compares equal to it fall
    // between them.
    return new UNET.TES.Cursor<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driven_>(_xact._zd._index_table_IsDrivenBy_driven_, _xact._zd._table_IsDrivenBy, new IsDrivenBy.___lop_key_driven_(driven_,1),new IsDrivenBy.___lop_key_driven_(driven_,3));
        }

/**
 ** Returns a cursor to iterate over rows of driver_ table
 **/
public static /* L.Op:virtual_T */  Zaltario.UBase.ICursor<IsDrivenBy.RowType> driver_(ReadTransaction _xact) {
    // This is the full scan in driver order, using the same bound scheme as the driven cursor.
    return new UNET.TES.Cursor<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driver_>(_xact._zd._index_table_IsDrivenBy_driver_, _xact._zd._table_IsDrivenBy, new IsDrivenBy.___lop_key_driver_(1),new IsDrivenBy.___lop_key_driver_(3));
        }

/**
 ** Returns a cursor to iterate over rows of driver_ table with driver_= driver_
 **/
public static /* L.Op:virtual_T */  Zaltario.UBase.ICursor<IsDrivenBy.RowType> driver_(ReadTransaction _xact,Zaltario.UBase.UObject driver_) {
    // Both bounds carry the same driver, so the cursor is limited to rows with that driver.
    return new UNET.TES.Cursor<IsDrivenBy.RowType, IsDrivenBy.___lop_key_driver_>(_xact._zd._index_table_IsDrivenBy_driver_, _xact._zd._table_IsDrivenBy, new IsDrivenBy.___lop_key_driver_(driver_,1),new IsDrivenBy.___lop_key_driver_(driver_,3));
        }
#pragma warning restore CS1591
}

} //end namespace ZaltarioViz::ULocation::Driven

/** @}*/ // end of group
