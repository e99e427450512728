/*
 * Client and server wiring for the UTagOperations Management service, plus typed access to its
 * Properties table. Schema owns the UNET.TES schema, the Properties table and its tag index, and
 * holds either a client connection or a server connection. As a client, battery_replaced,
 * set_activity and set_battery marshal a request into a memory stream and send it through the
 * client. As a server, _Server.Execute reads those same requests back and calls the matching
 * method on the supplied Server implementation. Reads and writes go through ReadTransaction and
 * WriteTransaction, and the static Properties helpers route each row operation to the schema's
 * table.
 */
using System;

namespace Zaltario.UTagOperations.Management {
  /// <summary>
  /// Turns each incoming request, already identified by its operation symbol, into a call on the
  /// Server implementation. It keeps the owning Schema so that the call can see the request's
  /// invocation data.
  /// </summary>
  internal class _Server: UNET.TES.Server {
    private Schema _schema;
    private Server _server;
    /// <summary>
    /// Both constructors bind to the UNET.TES schema held in _zd._zd and to the multicast endpoint
    /// that MulticastAssignment derives from service_name. The result is cast to IPEndPoint, so
    /// AssignMcast must return one.
    /// </summary>
    internal _Server( Schema _zd, Server _zs, string service_name): base(_zd._zd, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), service_name, "UTagOperations", "Management", 0, true) {
      _schema = _zd;
      _server = _zs;
    }
    /// <summary>
    /// Same as the constructor above, except that the cell is also handed to the base server; the
    /// cell overload of ConnectAsServer uses this one.
    /// </summary>
    internal _Server( Schema _zd, Server _zs, string service_name, Zaltario.UCell.Cell cell) : base(_zd._zd, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), cell, service_name, "UTagOperations", "Management", 0, true) {
      _schema = _zd;
      _server = _zs;
    }
    /// <summary>
    /// Each case reads its arguments from _source in exactly the order the matching Schema client
    /// method writes them after the operation symbol, with the invocation data read last. Changing
    /// the order on one side only misaligns the stream. Nothing is written to _sink. Returns true
    /// once the upcall has run, and false for any symbol not listed.
    /// </summary>
    public override bool Execute(Zaltario.UBase.Symbol _op, UNET.Marshalling.UBinaryReader _source, UNET.Marshalling.UBinaryWriter _sink) {
      switch (_op.ToString()) {
      case "UTagOperations::Management::battery_replaced":
        {
          ulong tag;
          TalreLio.System.UInt64 _p = new TalreLio.System.UInt64();
          _p.Unmarshall(_source, out tag);
          TalreLio.Zaltario.UBase.InvocationData _q = new TalreLio.Zaltario.UBase.InvocationData();
          Zaltario.UBase.InvocationData _invd;
          _q.Unmarshall(_source, out _invd);
          // The operation is stamped onto the invocation data and stored on the schema before the
          // upcall, so the Server implementation can read Schema.InvocationData for this request.
          // The value stays there until the next request overwrites it.
          _invd.Operation = _op;
          _schema.InvocationData = _invd;
          try {
            _server.battery_replaced(_schema, tag);
          }
          catch (Exception ze) {
            // An exception from the implementation is wrapped in UpcallException with the original
            // as the inner exception. The failure therefore leaves Execute as an exception rather
            // than as a false return.
            throw new Zaltario.UBase.UpcallException("Server upcall of battery_replaced failed", ze);
          }
        }
        return true;
      case "UTagOperations::Management::set_activity":
        {
          ulong tag;
          TalreLio.System.UInt64 _p = new TalreLio.System.UInt64();
          _p.Unmarshall(_source, out tag);
          // The status symbol follows the tag, as Schema.set_activity writes them.
          Zaltario.UBase.Symbol status;
          TalreLio.Zaltario.UBase.Symbol _q = new TalreLio.Zaltario.UBase.Symbol();
          _q.Unmarshall(_source, out status);
          TalreLio.Zaltario.UBase.InvocationData _r = new TalreLio.Zaltario.UBase.InvocationData();
          Zaltario.UBase.InvocationData _invd;
          _r.Unmarshall(_source, out _invd);
          _invd.Operation = _op;
          _schema.InvocationData = _invd;
          try {
            _server.set_activity(_schema, tag, status);
          }
          catch (Exception ze) {
            throw new Zaltario.UBase.UpcallException("Server upcall of set_activity failed", ze);
          }
        }
        return true;
      case "UTagOperations::Management::set_battery":
        {
          ulong tag;
          TalreLio.System.UInt64 _p = new TalreLio.System.UInt64();
          _p.Unmarshall(_source, out tag);
          // The read order is tag, changed, status, then invocation data, matching
          // Schema.set_battery.
          bool changed;
          TalreLio.System.Boolean _q = new TalreLio.System.Boolean();
          _q.Unmarshall(_source, out changed);
          Zaltario.UBase.Symbol status;
          TalreLio.Zaltario.UBase.Symbol _r = new TalreLio.Zaltario.UBase.Symbol();
          _r.Unmarshall(_source, out status);
          TalreLio.Zaltario.UBase.InvocationData _s = new TalreLio.Zaltario.UBase.InvocationData();
          Zaltario.UBase.InvocationData _invd;
          _s.Unmarshall(_source, out _invd);
          _invd.Operation = _op;
          _schema.InvocationData = _invd;
          try {
            _server.set_battery(_schema, tag, changed, status);
          }
          catch (Exception ze) {
            throw new Zaltario.UBase.UpcallException("Server upcall of set_battery failed", ze);
          }
        }
        return true;
      }
      // For an unrecognised symbol nothing has been read from _source.
      return false;
    }
  }
  /// <summary>
  /// _zc is set by ConnectAsClient and _zs by ConnectAsServer. AuthenticatedUser, the remote calls
  /// and ReadTransaction each check which of these is present.
  /// </summary>
  public class Schema: Zaltario.UBase.IConvertibleSchema, IDisposable {
    internal UNET.TES.Schema _zd;
    internal UNET.TES.Client _zc;
    private UNET.TES.Persistent _zp;
    private System.Collections.Generic.List<Zaltario.UBase.SchemaConverter> _zl;
    private _Server _zs;
    /// <summary>
    /// Backs ReadTransactionPreconditionOverride. When it is true, ReadTransaction skips both its
    /// dataless check and its disconnected check.
    /// </summary>
    private bool _rxpo;
    /// <summary>
    /// Invocation data of the request being served, assigned by _Server.Execute just before each
    /// upcall.
    /// </summary>
    private Zaltario.UBase.InvocationData _invd;
    /// <summary>
    /// A dataless schema still gets the Properties table but no tag index. In that case
    /// WriteTransaction returns null. TagType is registered under UBase::Object and Globalise runs
    /// on every construction.
    /// </summary>
    public Schema(bool dataless) {
      _zl = new System.Collections.Generic.List<Zaltario.UBase.SchemaConverter>();
      _zd = new UNET.TES.Schema(dataless);
      Zaltario.UBase.Inheritance.Assert("UTagOperations::TagType", "UBase::Object");
      Zaltario.UBase.Inheritance.Globalise();
      _table_Properties = new UNET.TES.Table<Properties.RowType>( _zd, default(TalreLio.Zaltario.UTagOperations.Management.Properties.RowType), default(Zaltario.UBase.DictionaryMarshaller<ulong, TalreLio.System.UInt64, Properties.RowType, TalreLio.Zaltario.UTagOperations.Management.Properties.RowType>));
      if (!dataless) {
        _index_table_Properties_tag_ = new UNET.TES.Index<Properties.RowType, Properties.___lop_key_tag_>(_table_Properties,
          (Properties.RowType _x) => {
          // A stored row's index key is its tag with marker 2. The cursors in Properties use
          // markers 1 and 3 for their two ends.
          return new Properties.___lop_key_tag_(_x.tag_, ((ushort)2));
        }, default(Properties.___lop_cmp_tag_));
      }
    }
    public bool ReadTransactionPreconditionOverride {
      get { return _rxpo; }
      set { _rxpo = value; }
    }
    public Zaltario.UBase.ZeroedBinaryString AuthenticatedUser {
      // Returns null whenever no client connection exists, including after Disconnect or when the
      // schema only serves.
      get { if (_zc == null) return null; return _zc.GetAuthenticatedUser(); }
    }
    public Zaltario.UBase.InvocationData InvocationData {
      get { return _invd; }
      set { _invd = value; }
    }
    public void Dispose() {
      DisposeManaged();
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Dispose only closes the connections through Disconnect; the table, the index and any
    /// persistent store are left as they are.
    /// </summary>
    protected virtual void DisposeManaged() {
      Disconnect();
    }
    /// <summary>
    /// Each field is set to null after it is disposed. A second call therefore does nothing, and
    /// later remote calls and ReadTransaction treat the schema as disconnected.
    /// </summary>
    public void Disconnect() {
      if (_zc != null) _zc.Dispose();
      _zc = null;
      if (_zs != null) _zs.Dispose();
      _zs = null;
    }
    /// <summary>
    /// Each call builds a new hook attached to this schema's UNET.TES schema.
    /// </summary>
    public Zaltario.UBase.SchemaConversionHook GetHook() {
      Zaltario.UBase.SchemaConversionHook _cvht = new Zaltario.UBase.SchemaConversionHook();
      _cvht.Hook(_zd);
      return _cvht;
    }
    /// <summary>
    /// Converters reach the persistent store only inside CreateSchemaContents. They must be added
    /// before a persistent ConnectAsServer to take effect.
    /// </summary>
    public void AddConverter(Zaltario.UBase.SchemaConverter converter) {
      _zl.Add(converter);
    }
    /// <summary>
    /// With the override off, a dataless schema throws the first exception even when it is
    /// connected. With the override on, neither check runs and a transaction is built over _zd as
    /// it stands.
    /// </summary>
    public ReadTransaction ReadTransaction() {
      if (!ReadTransactionPreconditionOverride && _zd.IsDataless()) {
        throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on dataless schema", "UTagOperations%Management");
      }
      if (!ReadTransactionPreconditionOverride && _zs == null && _zc == null) {
        throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on disconnected schema", "UTagOperations%Management");
      }
      return new ReadTransaction(new UNET.TES.ReadTransaction(_zd), this);
    }
    /// <summary>
    /// On a dataless schema this returns null instead of throwing, so callers must check for null.
    /// Unlike ReadTransaction, it does not require a connection.
    /// </summary>
    public WriteTransaction WriteTransaction() {
      WriteTransaction _txn = null;
      if (!_zd.IsDataless()) {
        _txn = new WriteTransaction(new UNET.TES.WriteTransaction(_zd), this);
      }
      return _txn;
    }
    public void ConnectAsClient() {
      ConnectAsClient(null);
    }
    /// <summary>
    /// With cell_name "c1" the service name becomes "c1%UTagOperations%Management"; null keeps the
    /// bare name. Sync runs on the new client before this method returns.
    /// </summary>
    public void ConnectAsClient(string cell_name) {
      string service_name = "UTagOperations%Management";
      if (cell_name != null) service_name = cell_name + '%' + service_name;
      _zc = new UNET.TES.Client(_zd, service_name, true);
      _zc.Sync();
    }
    /// <summary>
    /// The schema contents, including the persistent store when requested, are set up before the
    /// server object exists. Persistence is therefore initialised before Dispatch can deliver any
    /// request.
    /// </summary>
    public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version) {
      string service_name = "UTagOperations%Management";
      CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
      _zs = new _Server(this, service_impl, service_name);
    }
    public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Zaltario.UCell.Cell cell) {
      // This variant puts the cell's Id text in front; an Id whose text is 7 gives
      // "7%UTagOperations%Management".
      string service_name = cell.Id.ToString() + "%UTagOperations%Management";
      CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
      _zs = new _Server(this, service_impl, service_name, cell);
    }
    /// <summary>
    /// For a persistent server, every converter added so far is registered before Init is called.
    /// Init receives the service name as built by the caller, so cell servers use the cell-prefixed
    /// name.
    /// </summary>
    private void CreateSchemaContents(Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version) {
      if (persistent) {
        _zp = new UNET.TES.Persistent(_zd, 300, schema_major_version, schema_minor_version);
        foreach (var _cvt in _zl) {
          _zp.AddConverter(_cvt);
        }
        _zp.Init(service_name);
      }
      UNET.TES.IsKey<Properties.RowType, Properties.___lop_key_tag_> _p = new UNET.TES.IsKey<Properties.RowType, Properties.___lop_key_tag_>(_index_table_Properties_tag_);
    }
    /// <summary>
    /// Passes timeout to the server's Serve. This is only usable after ConnectAsServer, because _zs
    /// is assigned nowhere else.
    /// </summary>
    public void Dispatch(int timeout) {
      _zs.Serve(timeout);
    }
    /// <summary>
    /// These three methods register user handlers directly on the underlying UNET.TES schema.
    /// </summary>
    public void AddCommitHandler(Zaltario.UBase.CommitEventHandler handler) {
      _zd.AddUserCommitHandler(handler);
    }
    public void AddEstablishHandler(Zaltario.UBase.EstablishEventHandler handler) {
      _zd.AddUserEstablishHandler(handler);
    }
    public void AddInvalidHandler(Zaltario.UBase.InvalidEventHandler handler) {
      _zd.AddUserInvalidHandler(handler);
    }
    /// <summary>
    /// Writes the operation symbol, the tag and new invocation data taken from the client into a
    /// memory stream, then calls Invoke with false. A null reply is the only failure reported, as a
    /// ClientException. No value is returned.
    /// </summary>
    public void battery_replaced(ulong tag) {
      if (_zc == null) {
        throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure battery_replaced on disconnected client schema", "UTagOperations%Management");
      }
      TalreLio.System.UInt64 _p = new TalreLio.System.UInt64();
      System.IO.MemoryStream _q = new System.IO.MemoryStream();
      System.IO.BinaryWriter _r = new UNET.Marshalling.UBinaryWriter(_q);
      TalreLio.Zaltario.UBase.Symbol _s = new TalreLio.Zaltario.UBase.Symbol();
      _s.Marshall(_r, new Zaltario.UBase.Symbol("UTagOperations::Management::battery_replaced"));
      _p.Marshall(_r, ref tag);
      TalreLio.Zaltario.UBase.InvocationData _t = new TalreLio.Zaltario.UBase.InvocationData();
      _t.Marshall(_r, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
      var _u = _zc.Invoke(_q, false);
      if (_u == null) {
        throw new Zaltario.UBase.ClientException("Remote invocation of battery_replaced failed", "UTagOperations%Management");
      }
      UNET.Marshalling.UBinaryReader _v = new UNET.Marshalling.UBinaryReader(_u);
    }
    /// <summary>
    /// Same sequence as battery_replaced, with status written after the tag.
    /// </summary>
    public void set_activity(ulong tag, Zaltario.UBase.Symbol status) {
      if (_zc == null) {
        throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure set_activity on disconnected client schema", "UTagOperations%Management");
      }
      TalreLio.System.UInt64 _p = new TalreLio.System.UInt64();
      TalreLio.Zaltario.UBase.Symbol _q = new TalreLio.Zaltario.UBase.Symbol();
      System.IO.MemoryStream _r = new System.IO.MemoryStream();
      System.IO.BinaryWriter _s = new UNET.Marshalling.UBinaryWriter(_r);
      TalreLio.Zaltario.UBase.Symbol _t = new TalreLio.Zaltario.UBase.Symbol();
      _t.Marshall(_s, new Zaltario.UBase.Symbol("UTagOperations::Management::set_activity"));
      _p.Marshall(_s, ref tag);
      _q.Marshall(_s, ref status);
      TalreLio.Zaltario.UBase.InvocationData _u = new TalreLio.Zaltario.UBase.InvocationData();
      _u.Marshall(_s, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
      var _v = _zc.Invoke(_r, false);
      if (_v == null) {
        throw new Zaltario.UBase.ClientException("Remote invocation of set_activity failed", "UTagOperations%Management");
      }
      UNET.Marshalling.UBinaryReader _w = new UNET.Marshalling.UBinaryReader(_v);
    }
    /// <summary>
    /// Same sequence again, writing tag, changed and status in the order _Server.Execute reads
    /// them.
    /// </summary>
    public void set_battery(ulong tag, bool changed, Zaltario.UBase.Symbol status) {
      if (_zc == null) {
        throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure set_battery on disconnected client schema", "UTagOperations%Management");
      }
      TalreLio.System.UInt64 _p = new TalreLio.System.UInt64();
      TalreLio.System.Boolean _q = new TalreLio.System.Boolean();
      TalreLio.Zaltario.UBase.Symbol _r = new TalreLio.Zaltario.UBase.Symbol();
      System.IO.MemoryStream _s = new System.IO.MemoryStream();
      System.IO.BinaryWriter _t = new UNET.Marshalling.UBinaryWriter(_s);
      TalreLio.Zaltario.UBase.Symbol _u = new TalreLio.Zaltario.UBase.Symbol();
      _u.Marshall(_t, new Zaltario.UBase.Symbol("UTagOperations::Management::set_battery"));
      _p.Marshall(_t, ref tag);
      _q.Marshall(_t, ref changed);
      _r.Marshall(_t, ref status);
      TalreLio.Zaltario.UBase.InvocationData _v = new TalreLio.Zaltario.UBase.InvocationData();
      _v.Marshall(_t, UNET.TES.InvocationDataFactory.CreateInvocationData(_zc));
      var _w = _zc.Invoke(_s, false);
      if (_w == null) {
        throw new Zaltario.UBase.ClientException("Remote invocation of set_battery failed", "UTagOperations%Management");
      }
      UNET.Marshalling.UBinaryReader _x = new UNET.Marshalling.UBinaryReader(_w);
    }
    /// <summary>
    /// Both are created in the constructor; the index stays null for a dataless schema.
    /// </summary>
    internal UNET.TES.Table<Properties.RowType> _table_Properties;
    internal UNET.TES.Index<Properties.RowType, Properties.___lop_key_tag_> _index_table_Properties_tag_;
  }
  /// <summary>
  /// Pairs one UNET.TES read transaction with the owning Schema, so that the table helpers and
  /// cursors can reach its table and index through _zd.
  /// </summary>
  public class ReadTransaction: IDisposable {
    internal Schema _zd;
    internal UNET.TES.ReadTransaction read_xact;
    internal ReadTransaction ( UNET.TES.ReadTransaction read_xact, Schema _zd) {
      this.read_xact = read_xact;
      this._zd = _zd;
    }
    public virtual void Dispose() {
      read_xact.Dispose();
    }
  }
  /// <summary>
  /// Passes null as the base read transaction, so the inherited read_xact is null; Dispose is
  /// overridden to release write_xact instead. A WriteTransaction can still be used wherever a
  /// ReadTransaction is expected, such as the cursor helpers, which only use _zd.
  /// </summary>
  public class WriteTransaction: ReadTransaction {
    internal UNET.TES.WriteTransaction write_xact;
    internal WriteTransaction( UNET.TES.WriteTransaction write_xact, Schema _zd): base(null, _zd) {
      this.write_xact = write_xact;
    }
    public override void Dispose() {
      write_xact.Dispose();
    }
    public void Commit() {
      write_xact.Commit();
    }
    public void Rollback() {
      write_xact.Rollback();
    }
  }
  /// <summary>
  /// Static entry points for the Properties table of whichever schema the transaction or schema
  /// argument belongs to.
  /// </summary>
  public class Properties {
    internal Properties () {}
    public static void AddInsertHandler(Schema _schema, Zaltario.UBase.InsertEventHandler<Properties.RowType> handler) {
      _schema._table_Properties.AddInsertHandler(handler);
    }
    public static void AddUpdateHandler(Schema _schema, Zaltario.UBase.UpdateEventHandler<Properties.RowType> handler) {
      _schema._table_Properties.AddUpdateHandler(handler);
    }
    public static void AddDeleteHandler(Schema _schema, Zaltario.UBase.DeleteEventHandler<Properties.RowType> handler) {
      _schema._table_Properties.AddDeleteHandler(handler);
    }
    /// <summary>
    /// Insert, Update and Delete act within the write transaction. Update and Delete target the row
    /// the cursor currently points at, through its RowId.
    /// </summary>
    public static void Insert(WriteTransaction xact, Properties.RowType row) {
      xact._zd._table_Properties.Insert(xact.write_xact, row);
    }
    public static void Update(WriteTransaction xact, Zaltario.UBase.ICursor<Properties.RowType> cursor, Properties.RowType row) {
      xact._zd._table_Properties.Update(xact.write_xact, cursor.RowId, row);
    }
    public static void Delete(WriteTransaction xact, Zaltario.UBase.ICursor<Properties.RowType> cursor) {
      xact._zd._table_Properties.Delete(xact.write_xact, cursor.RowId);
    }
    /// <summary>
    /// The pending variants queue a change on the table without using xact's transaction.
    /// ApplyPending later applies the queued changes within xact.write_xact.
    /// </summary>
    public static void InsertPending(WriteTransaction xact, Properties.RowType row) {
      xact._zd._table_Properties.InsertPending(row);
    }
    public static void UpdatePending(WriteTransaction xact, Zaltario.UBase.ICursor<Properties.RowType> cursor, Properties.RowType row) {
      xact._zd._table_Properties.UpdatePending(cursor.RowId, row);
    }
    public static void DeletePending(WriteTransaction xact, Zaltario.UBase.ICursor<Properties.RowType> cursor) {
      xact._zd._table_Properties.DeletePending(cursor.RowId);
    }
    public static void ApplyPending(WriteTransaction xact) {
      xact._zd._table_Properties.ApplyPending(xact.write_xact);
    }
    /// <summary>
    /// Placed in the tag index by tag_. Each of the activity, association and battery symbols has
    /// its own last-update time.
    /// </summary>
    public struct RowType {
      public ulong tag_;
      public Zaltario.UBase.Symbol activity_;
      public Zaltario.UBase.Symbol association_;
      public Zaltario.UBase.Symbol battery_;
      public System.DateTime last_activity_update_time_;
      public System.DateTime last_association_update_time_;
      public System.DateTime last_battery_update_time_;
      public RowType( ulong tag_, Zaltario.UBase.Symbol activity_, Zaltario.UBase.Symbol association_, Zaltario.UBase.Symbol battery_, System.DateTime last_activity_update_time_, System.DateTime last_association_update_time_, System.DateTime last_battery_update_time_) {
        this.tag_ = tag_;
        this.activity_ = activity_;
        this.association_ = association_;
        this.battery_ = battery_;
        this.last_activity_update_time_ = last_activity_update_time_;
        this.last_association_update_time_ = last_association_update_time_;
        this.last_battery_update_time_ = last_battery_update_time_;
      }
    }
    /// <summary>
    /// Key used in the tag index: the tag plus an IndexPrefix. The one-argument constructor leaves
    /// tag_ at 0 and gives IndexPrefix 0 as its first value. The two-argument form gives 1.
    /// </summary>
    internal struct ___lop_key_tag_ {
      internal UNET.TES.IndexPrefix __prefix;
      internal ulong tag_;
      internal ___lop_key_tag_(ushort _prefix) {
        tag_ = 0;
        __prefix = new UNET.TES.IndexPrefix(((ushort)0), _prefix);
      }
      internal ___lop_key_tag_( ulong tag_, ushort _prefix) {
        this.tag_ = tag_;
        __prefix = new UNET.TES.IndexPrefix(((ushort)1), _prefix);
      }
    }
    internal struct ___lop_cmp_tag_: System.Collections.Generic.IComparer<___lop_key_tag_> {
      /// <summary>
      /// Compares Field(0) of the two prefixes first, as a plain int difference. If those match and
      /// the value is not 2, the keys count as equal whatever their tags. Only at 2 are the tags
      /// compared, and then Field(1).
      /// </summary>
      public int Compare(___lop_key_tag_ one, ___lop_key_tag_ other) {
        int _c = one.__prefix.Field((ushort)0) - other.__prefix.Field((ushort)0);
        if (_c != 0) return _c;
        if (one.__prefix.Field((ushort)0) != 2) return 0;
        _c = one.tag_.CompareTo(other.tag_);
        if (_c != 0) return _c;
        _c = one.__prefix.Field((ushort)1) - other.__prefix.Field((ushort)1);
        if (_c != 0) return _c;
        return 0;
      }
    }
    /// <summary>
    /// Cursor over the whole index. Both ends carry no tag and use markers 1 and 3.
    /// </summary>
    public static Zaltario.UBase.ICursor<Properties.RowType> tag_(ReadTransaction _xact) {
      return new UNET.TES.Cursor<Properties.RowType, Properties.___lop_key_tag_>(_xact._zd._index_table_Properties_tag_, _xact._zd._table_Properties, new ___lop_key_tag_(((ushort)1)), new ___lop_key_tag_(((ushort)3)));
    }
    /// <summary>
    /// Cursor for a single tag. Both ends carry that tag, with markers 1 and 3 either side of the 2
    /// that stored keys carry.
    /// </summary>
    public static Zaltario.UBase.ICursor<Properties.RowType> tag_(ReadTransaction _xact, ulong tag_) {
      return new UNET.TES.Cursor<Properties.RowType, Properties.___lop_key_tag_>(_xact._zd._index_table_Properties_tag_, _xact._zd._table_Properties, new ___lop_key_tag_(tag_, ((ushort)1)), new ___lop_key_tag_(tag_, ((ushort)3)));
    }
  }
  //Properties
}
