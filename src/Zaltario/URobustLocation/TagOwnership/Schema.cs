/*
 * Keeps a table of rows that each tie a tag object to an owner object with a 3D offset, indexed by
 * owner and by tag, and exposes four remote operations that each return a bool. Schema holds the
 * table and indexes and becomes either a client or a server. As a client, its assert_fixing and
 * retract methods marshal an operation symbol, the arguments and invocation data into a stream for
 * Invoke. As a server, _Server.Execute reads that same order back, records the invocation data on
 * the Schema and calls the Server implementation. Construct the Schema, add converters, connect as
 * client or server, then open transactions; TagIsFixedToObject supplies static row edits and
 * cursors that reach the table through a transaction's Schema.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Zaltario.URobustLocation.TagOwnership
{

  // ******************** Lopified _Server ********************
  internal class _Server : global::UNET.TES.Server
  {
    /// <summary>
    /// Schema whose InvocationData is set before every upcall and which is passed as the first
    /// argument to each Server method.
    /// </summary>
    private Schema _schema;
    /// <summary>
    /// Implementation that receives the decoded calls; any exception it throws is wrapped in
    /// UpcallException by Execute.
    /// </summary>
    private Server _server;

    /// <summary>
    /// Passes the schema's inner UNET.TES.Schema, an endpoint from AssignMcast cast to IPEndPoint,
    /// the service name, and the module and interface names to the base; this overload takes no
    /// cell.
    /// </summary>
    internal _Server(Schema _zd, Server _zs, string service_name): base (
      _zd._zd,
      (IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast (service_name),
      service_name,
      "URobustLocation",
      "TagOwnership",
      0,
      true)
    {
      _schema = _zd;
      _server = _zs;
    }

    /// <summary>
    /// Same as the first constructor but also hands the cell to the base, matching
    /// ConnectAsServer's cell overload, which prefixes the service name with the cell id.
    /// </summary>
    internal _Server (Schema _zd, Server _zs, string service_name, global::Zaltario.UCell.Cell cell): base (
      _zd._zd,
      (IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast (service_name),
      cell,
      service_name,
      "URobustLocation",
      "TagOwnership",
      0,
      true)
    {
      _schema = _zd;
      _server = _zs;
    }

    /// <summary>
    /// Handles one request by matching the operation symbol on its full name. It reads the
    /// arguments and then the invocation data from _source, in the order the Schema client methods
    /// write them, and writes the bool result to _sink. Returns true when a name matched and false
    /// otherwise.
    /// </summary>
    public override bool Execute (global::Zaltario.UBase.Symbol _op, global::UNET.Marshalling.UBinaryReader _source, global::UNET.Marshalling.UBinaryWriter _sink)
    {
      switch (_op.ToString ()) {
        // Reads tag, owner and offset in exactly that order; any other order would misalign every
        // later field of the stream.
        case "URobustLocation::TagOwnership::assert_fixing": {
          global::Zaltario.UBase.UObject tag;
          global::TalreLio.Zaltario.UBase.UObject _m_tag;
          _m_tag.Unmarshall (_source, out tag);
          global::Zaltario.UBase.UObject owner;
          global::TalreLio.Zaltario.UBase.UObject _m_owner;
          _m_owner.Unmarshall (_source, out owner);
          global::Zaltario.UBase.Vector3D offset;
          global::TalreLio.Zaltario.UBase.Vector3D _m_offset;
          _m_offset.Unmarshall (_source, out offset);
          // In every operation the invocation data follows the arguments; its Operation is
          // replaced with the symbol already matched, so the implementation sees the operation it
          // is serving.
          global::Zaltario.UBase.InvocationData _invd;
          global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
          _m__invd.Unmarshall (_source, out _invd);
          _invd.Operation = _op;
          // Stored on the shared schema where the upcall can read it; each request overwrites the
          // value left by the previous one.
          _schema.InvocationData = _invd;
          bool _res;
          // If the implementation throws, the result is an UpcallException carrying the original
          // as its inner exception, and nothing is written to _sink.
          try {
            _res = _server.assert_fixing (_schema, tag, owner, offset);
          } catch (Exception e) {
            throw new global::Zaltario.UBase.UpcallException ("Server upcall of assert_fixing failed", e);
          }
          global::TalreLio.System.Boolean _m__res;
          // The result is written only after the upcall has returned normally.
          _m__res.Marshall (_sink, ref _res);
          return true;
        }
        // The batch arrives as one marshalled list of RowType values and is handed to the
        // implementation whole.
        case "URobustLocation::TagOwnership::assert_fixing_batch": {
          global::System.Collections.Generic.List<TagIsFixedToObject.RowType> batch;
          global::TalreLio.System.Collections.Generic.List<TagIsFixedToObject.RowType,global::TalreLio.Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType> _m_batch;
          _m_batch.Unmarshall (_source, out batch);
          global::Zaltario.UBase.InvocationData _invd;
          global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
          _m__invd.Unmarshall (_source, out _invd);
          _invd.Operation = _op;
          _schema.InvocationData = _invd;
          bool _res;
          try {
            _res = _server.assert_fixing_batch (_schema, batch);
          } catch (Exception e) {
            throw new global::Zaltario.UBase.UpcallException ("Server upcall of assert_fixing_batch failed", e);
          }
          global::TalreLio.System.Boolean _m__res;
          _m__res.Marshall (_sink, ref _res);
          return true;
        }
        // Only the owner is read before the invocation data.
        case "URobustLocation::TagOwnership::retract_fixings_by_owner": {
          global::Zaltario.UBase.UObject owner;
          global::TalreLio.Zaltario.UBase.UObject _m_owner;
          _m_owner.Unmarshall (_source, out owner);
          global::Zaltario.UBase.InvocationData _invd;
          global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
          _m__invd.Unmarshall (_source, out _invd);
          _invd.Operation = _op;
          _schema.InvocationData = _invd;
          bool _res;
          try {
            _res = _server.retract_fixings_by_owner (_schema, owner);
          } catch (Exception e) {
            throw new global::Zaltario.UBase.UpcallException ("Server upcall of retract_fixings_by_owner failed", e);
          }
          global::TalreLio.System.Boolean _m__res;
          _m__res.Marshall (_sink, ref _res);
          return true;
        }
        // Same shape, with the tag as the only argument.
        case "URobustLocation::TagOwnership::retract_fixing_by_tag": {
          global::Zaltario.UBase.UObject tag;
          global::TalreLio.Zaltario.UBase.UObject _m_tag;
          _m_tag.Unmarshall (_source, out tag);
          global::Zaltario.UBase.InvocationData _invd;
          global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
          _m__invd.Unmarshall (_source, out _invd);
          _invd.Operation = _op;
          _schema.InvocationData = _invd;
          bool _res;
          try {
            _res = _server.retract_fixing_by_tag (_schema, tag);
          } catch (Exception e) {
            throw new global::Zaltario.UBase.UpcallException ("Server upcall of retract_fixing_by_tag failed", e);
          }
          global::TalreLio.System.Boolean _m__res;
          _m__res.Marshall (_sink, ref _res);
          return true;
        }
        // Unknown names leave _source unread and _sink untouched; the false result tells the
        // caller of Execute the operation was not handled.
        default: {
          return false;
        }
      }
    }
  }


  // ******************** Lopified Schema ********************
  public class Schema : global::Zaltario.UBase.IConvertibleSchema, IDisposable
  {
    /// <summary>
    /// Inner schema that holds the table and receives the commit, establish and invalid handlers;
    /// its dataless flag gates transactions.
    /// </summary>
    internal global::UNET.TES.Schema _zd;
    /// <summary>
    /// Client connection, non-null only between ConnectAsClient and Disconnect; the four remote
    /// methods throw while it is null.
    /// </summary>
    internal global::UNET.TES.Client _zc;
    /// <summary>
    /// Persistence object, created only when ConnectAsServer is called with persistent set.
    /// </summary>
    private global::UNET.TES.Persistent _zp;
    /// <summary>
    /// Converters gathered by AddConverter and copied to the persistence object at the moment it is
    /// created.
    /// </summary>
    private List<global::Zaltario.UBase.SchemaConverter> _zl;
    /// <summary>
    /// Server connection, set by ConnectAsServer and cleared by Disconnect; Dispatch uses it.
    /// </summary>
    private _Server _zs;
    /// <summary>
    /// When true, ReadTransaction skips both its dataless check and its disconnected check.
    /// </summary>
    private bool _rxpo;
    /// <summary>
    /// Invocation data of the request most recently handled by _Server.Execute.
    /// </summary>
    private global::Zaltario.UBase.InvocationData _invd;

    /// <summary>
    /// The single table of fixings; both indexes below are built over it.
    /// </summary>
    internal global::UNET.TES.Table<TagIsFixedToObject.RowType> _table_TagIsFixedToObject;
    /// <summary>
    /// Index keyed by owner_, present only on a schema built with dataless false.
    /// </summary>
    internal global::UNET.TES.Index<TagIsFixedToObject.RowType,TagIsFixedToObject.___lop_key_owner_> _index_table_TagIsFixedToObject_owner_;
    /// <summary>
    /// Index keyed by tag_, also present only without dataless; CreateSchemaContents passes it to
    /// IsKey.
    /// </summary>
    internal global::UNET.TES.Index<TagIsFixedToObject.RowType,TagIsFixedToObject.___lop_key_tag_> _index_table_TagIsFixedToObject_tag_;

    /// <summary>
    /// Builds the inner schema, registers inheritance pairs and creates the table. Only when
    /// dataless is false does it also build the two indexes. With dataless true the index fields
    /// stay null, leaving the TagIsFixedToObject cursor functions no index to use.
    /// </summary>
    public Schema (bool dataless)
    {
      _zl = new List<global::Zaltario.UBase.SchemaConverter>();
      _zd = new global::UNET.TES.Schema (dataless);
      // Each call pairs a type name with a base name; a type may appear more than once, as
      // ParkingArea and ParkingBay do.
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::AssertionArea", "UBase::Object");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::AssertionPoint", "UBase::Object");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::ParkingArea", "UBase::Object");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::ParkingArea", "URobustLocation::AssertionArea");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::ParkingBay", "UBase::Object");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::ParkingBay", "URobustLocation::AssertionPoint");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::TagAssociationPoint", "UBase::Object");
      global::Zaltario.UBase.Inheritance.Assert ("URobustLocation::TagPosition", "UBase::Object");
      // Runs once, after every pair has been asserted.
      global::Zaltario.UBase.Inheritance.Globalise();
      // The table gets default instances of the row marshaller and of a dictionary marshaller
      // keyed by ulong.
      _table_TagIsFixedToObject = new global::UNET.TES.Table<TagIsFixedToObject.RowType>(_zd, (global::TalreLio.Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType)default(global::TalreLio.Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType), default(global::Zaltario.UBase.DictionaryMarshaller<ulong, global::TalreLio.System.UInt64, TagIsFixedToObject.RowType, global::TalreLio.Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType>));
      if (!dataless) {
        var _this = this;
        var _table = _table_TagIsFixedToObject;
        // Each stored row is projected to an owner key built with 2, which lies between the bounds
        // 1 and 3 that the owner_ cursors pass.
        var _projection = new global::UNET.TES.Projection<TagIsFixedToObject.RowType, TagIsFixedToObject.___lop_key_owner_>(_x => new TagIsFixedToObject.___lop_key_owner_(_x.owner_, 2));
        _this._index_table_TagIsFixedToObject_owner_ = new UNET.TES.Index<TagIsFixedToObject.RowType,TagIsFixedToObject.___lop_key_owner_> (_table, _projection, default(TagIsFixedToObject.___lop_cmp_owner_));
      }
      if (!dataless) {
        var _this = this;
        var _table = _table_TagIsFixedToObject;
        // Same projection for the tag, again built with 2.
        var _projection = new global::UNET.TES.Projection<TagIsFixedToObject.RowType, TagIsFixedToObject.___lop_key_tag_>(_x => new TagIsFixedToObject.___lop_key_tag_(_x.tag_, 2));
        _this._index_table_TagIsFixedToObject_tag_ = new UNET.TES.Index<TagIsFixedToObject.RowType,TagIsFixedToObject.___lop_key_tag_> (_table, _projection, default(TagIsFixedToObject.___lop_cmp_tag_));
      }
    }

    /// <summary>
    /// Read only by ReadTransaction; WriteTransaction ignores it.
    /// </summary>
    public bool ReadTransactionPreconditionOverride {
      get {
        return _rxpo;
      }
      set {
        _rxpo = value;
      }
    }

    /// <summary>
    /// Null when there is no client connection, which includes a schema connected only as a server.
    /// </summary>
    public global::Zaltario.UBase.ZeroedBinaryString AuthenticatedUser {
      get {
        if (_zc == null) {
          return null;
        } else {
         return _zc.GetAuthenticatedUser ();
        }
      }
    }

    /// <summary>
    /// Set by _Server.Execute just before each upcall and left in place afterwards.
    /// </summary>
    public global::Zaltario.UBase.InvocationData InvocationData {
      get {
        return _invd;
      }
      set {
        _invd = value;
      }
    }

    /// <summary>
    /// Releases the client and server connections through DisposeManaged, then stops finalization
    /// for this object.
    /// </summary>
    public void Dispose ()
    {
      DisposeManaged();
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// A subclass that overrides this skips Disconnect unless it calls the base method.
    /// </summary>
    protected virtual void DisposeManaged ()
    {
      Disconnect();
    }

    /// <summary>
    /// Safe to repeat: each connection is disposed only when present and is then set to null.
    /// Afterwards ReadTransaction throws unless the override is set, and the remote methods throw.
    /// </summary>
    public void Disconnect ()
    {
      if (_zc != null) {
        ((global::UNET.Services.BaseDisposable)_zc).Dispose ();
      }
      _zc = null;
      if (_zs != null) {
        ((global::UNET.Services.BaseDisposable)_zs).Dispose ();
      }
      _zs = null;
    }

    /// <summary>
    /// Hooks a new SchemaConversionHook to the inner schema and returns it to the caller.
    /// </summary>
    public global::Zaltario.UBase.SchemaConversionHook GetHook ()
    {
      global::Zaltario.UBase.SchemaConversionHook hook = new global::Zaltario.UBase.SchemaConversionHook ();
      hook.Hook (_zd);
      return hook;
    }

    /// <summary>
    /// Add converters before ConnectAsServer with persistent set, because they are copied only at
    /// that point.
    /// </summary>
    public void AddConverter (global::Zaltario.UBase.SchemaConverter converter)
    {
      _zl.Add (converter);
    }

    /// <summary>
    /// Throws ClientException on a dataless schema, or when neither a client nor a server is
    /// connected, unless ReadTransactionPreconditionOverride is true.
    /// </summary>
    public ReadTransaction ReadTransaction ()
    {
      if (! ReadTransactionPreconditionOverride && _zd.IsDataless ()) {
        throw new global::Zaltario.UBase.ClientException ("Attempt to create ReadTransaction on dataless schema", "URobustLocation%TagOwnership");
      }
      if (! ReadTransactionPreconditionOverride && _zs == null && _zc == null) {
        throw new global::Zaltario.UBase.ClientException ("Attempt to create ReadTransaction on disconnected schema", "URobustLocation%TagOwnership");
      }
      // The wrapper keeps this schema so that table and cursor functions can reach the table and
      // indexes.
      return new ReadTransaction (new global::UNET.TES.ReadTransaction (_zd), this);
    }

    /// <summary>
    /// Returns null rather than throwing on a dataless schema and makes no connection check, so
    /// callers must test the result.
    /// </summary>
    public WriteTransaction WriteTransaction ()
    {
      WriteTransaction xact = null;
      if (! _zd.IsDataless ()) {
        xact = new WriteTransaction (new global::UNET.TES.WriteTransaction (_zd), this);
      }
      return xact;
    }

    /// <summary>
    /// The cast selects the string overload, so the service name gets no cell prefix.
    /// </summary>
    public void ConnectAsClient ()
    {
      ConnectAsClient ((string)null);
    }

    /// <summary>
    /// Creates the client for the service name and calls Sync on it before returning.
    /// </summary>
    public void ConnectAsClient (string cell_name)
    {
      string svc = "URobustLocation%TagOwnership";
      if (cell_name != null) {
        // The cell name is joined with a percent sign: a cell "north" gives
        // "north%URobustLocation%TagOwnership".
        svc = cell_name + "%" + svc;
      }
      _zc = new global::UNET.TES.Client (_zd, svc, true);
      _zc.Sync ();
    }


    /// <summary>
    /// Sets up persistence and the tag key first, then creates the server that sends calls to
    /// service_impl.
    /// </summary>
    public void ConnectAsServer (Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
    {
      string svc = "URobustLocation%TagOwnership";
      CreateSchemaContents (service_impl, persistent, svc, schema_major_version, schema_minor_version);
      _zs = new _Server (this, service_impl, svc);
    }


    public void ConnectAsServer (Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, global::Zaltario.UCell.Cell cell)
    {
      // The service name starts with the cell id and a percent sign, the same form the client
      // builds from a cell name.
      string svc = cell.Id.ToString () + "%" + "URobustLocation%TagOwnership";
      CreateSchemaContents (service_impl, persistent, svc, schema_major_version, schema_minor_version);
      _zs = new _Server (this, service_impl, svc, cell);
    }

    /// <summary>
    /// With persistent true, creates the persistence object, copies every converter added so far,
    /// and only then calls Init with the service name. Converters added later never reach it.
    /// </summary>
    private void CreateSchemaContents (Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version)
    {
      if (persistent) {
        // Major and minor versions are passed straight through to the persistence object.
        _zp = new global::UNET.TES.Persistent (_zd, 300, schema_major_version, schema_minor_version);
        foreach (global::Zaltario.UBase.SchemaConverter converter in _zl) {
          _zp.AddConverter (converter);
        }
        _zp.Init (service_name);
      }
      // The IsKey object is constructed on the tag index and is not kept.
      new UNET.TES.IsKey<TagIsFixedToObject.RowType,TagIsFixedToObject.___lop_key_tag_> (_index_table_TagIsFixedToObject_tag_);
    }

    /// <summary>
    /// Requires a prior ConnectAsServer, since _zs is null otherwise; the timeout goes straight to
    /// Serve.
    /// </summary>
    public void Dispatch (int timeout)
    {
      _zs.Serve (timeout);
    }

    /// <summary>
    /// This and the next two add methods forward to the inner schema and work in both the client
    /// and the server role.
    /// </summary>
    public void AddCommitHandler (global::Zaltario.UBase.CommitEventHandler handler)
    {
      _zd.AddUserCommitHandler (handler);
    }

    public void AddEstablishHandler (global::Zaltario.UBase.EstablishEventHandler handler)
    {
      _zd.AddUserEstablishHandler (handler);
    }

    public void AddInvalidHandler (global::Zaltario.UBase.InvalidEventHandler handler)
    {
      _zd.AddUserInvalidHandler (handler);
    }

    /// <summary>
    /// Client side of assert_fixing. It throws ClientException when no client is connected, then
    /// writes the operation symbol, tag, owner, offset and fresh invocation data. It invokes the
    /// request and reads back one bool. The write order must match what _Server.Execute reads.
    /// </summary>
    public bool assert_fixing (global::Zaltario.UBase.UObject tag, global::Zaltario.UBase.UObject owner, global::Zaltario.UBase.Vector3D offset)
    {
      if (_zc == null) {
        throw new global::Zaltario.UBase.ClientException ("Attempt to invoke remote procedure assert_fixing on disconnected client schema", "URobustLocation%TagOwnership");
      }
      global::TalreLio.Zaltario.UBase.UObject _m_tag;
      global::TalreLio.Zaltario.UBase.UObject _m_owner;
      global::TalreLio.Zaltario.UBase.Vector3D _m_offset;
      global::TalreLio.System.Boolean _m__res;
      // The whole request is built in memory before Invoke sends it.
      MemoryStream _source = new MemoryStream ();
      BinaryWriter _sink = new UNET.Marshalling.UBinaryWriter (_source);
      {
        
        global::TalreLio.Zaltario.UBase.Symbol _m__op;
        _m__op.Marshall (_sink, new global::Zaltario.UBase.Symbol ("URobustLocation::TagOwnership::assert_fixing"));
      }
      _m_tag.Marshall (_sink, ref tag);
      _m_owner.Marshall (_sink, ref owner);
      _m_offset.Marshall (_sink, ref offset);
      {
        global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
        // Invocation data is created from the client connection on each call and is written after
        // the arguments.
        _m__invd.Marshall (_sink, global::UNET.TES.InvocationDataFactory.CreateInvocationData (_zc));
      }
      // A null reply stream means the invocation failed and is turned into a ClientException.
      Stream _sres = _zc.Invoke (_source, false);
      if (_sres == null) {
        throw new global::Zaltario.UBase.ClientException ("Remote invocation of assert_fixing failed", "URobustLocation%TagOwnership");
      }
      BinaryReader _res = new UNET.Marshalling.UBinaryReader (_sres);
      bool _torv;
      _m__res.Unmarshall (_res, out _torv);
      return _torv;
    }

    /// <summary>
    /// Sends the whole list as one marshalled value; the reply is a single bool for the entire
    /// batch.
    /// </summary>
    public bool assert_fixing_batch (global::System.Collections.Generic.List<TagIsFixedToObject.RowType> batch)
    {
      if (_zc == null) {
        throw new global::Zaltario.UBase.ClientException ("Attempt to invoke remote procedure assert_fixing_batch on disconnected client schema", "URobustLocation%TagOwnership");
      }
      global::TalreLio.System.Collections.Generic.List<TagIsFixedToObject.RowType,global::TalreLio.Zaltario.URobustLocation.TagOwnership.TagIsFixedToObject.RowType> _m_batch;
      global::TalreLio.System.Boolean _m__res;
      MemoryStream _source = new MemoryStream ();
      BinaryWriter _sink = new UNET.Marshalling.UBinaryWriter (_source);
      {
        
        global::TalreLio.Zaltario.UBase.Symbol _m__op;
        _m__op.Marshall (_sink, new global::Zaltario.UBase.Symbol ("URobustLocation::TagOwnership::assert_fixing_batch"));
      }
      _m_batch.Marshall (_sink, ref batch);
      {
        global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
        _m__invd.Marshall (_sink, global::UNET.TES.InvocationDataFactory.CreateInvocationData (_zc));
      }
      Stream _sres = _zc.Invoke (_source, false);
      if (_sres == null) {
        throw new global::Zaltario.UBase.ClientException ("Remote invocation of assert_fixing_batch failed", "URobustLocation%TagOwnership");
      }
      BinaryReader _res = new UNET.Marshalling.UBinaryReader (_sres);
      bool _torv;
      _m__res.Unmarshall (_res, out _torv);
      return _torv;
    }

    /// <summary>
    /// Same sequence as assert_fixing, with the owner as the only argument.
    /// </summary>
    public bool retract_fixings_by_owner (global::Zaltario.UBase.UObject owner)
    {
      if (_zc == null) {
        throw new global::Zaltario.UBase.ClientException ("Attempt to invoke remote procedure retract_fixings_by_owner on disconnected client schema", "URobustLocation%TagOwnership");
      }
      global::TalreLio.Zaltario.UBase.UObject _m_owner;
      global::TalreLio.System.Boolean _m__res;
      MemoryStream _source = new MemoryStream ();
      BinaryWriter _sink = new UNET.Marshalling.UBinaryWriter (_source);
      {
        
        global::TalreLio.Zaltario.UBase.Symbol _m__op;
        _m__op.Marshall (_sink, new global::Zaltario.UBase.Symbol ("URobustLocation::TagOwnership::retract_fixings_by_owner"));
      }
      _m_owner.Marshall (_sink, ref owner);
      {
        global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
        _m__invd.Marshall (_sink, global::UNET.TES.InvocationDataFactory.CreateInvocationData (_zc));
      }
      Stream _sres = _zc.Invoke (_source, false);
      if (_sres == null) {
        throw new global::Zaltario.UBase.ClientException ("Remote invocation of retract_fixings_by_owner failed", "URobustLocation%TagOwnership");
      }
      BinaryReader _res = new UNET.Marshalling.UBinaryReader (_sres);
      bool _torv;
      _m__res.Unmarshall (_res, out _torv);
      return _torv;
    }

    /// <summary>
    /// Same sequence, with the tag as the only argument.
    /// </summary>
    public bool retract_fixing_by_tag (global::Zaltario.UBase.UObject tag)
    {
      if (_zc == null) {
        throw new global::Zaltario.UBase.ClientException ("Attempt to invoke remote procedure retract_fixing_by_tag on disconnected client schema", "URobustLocation%TagOwnership");
      }
      global::TalreLio.Zaltario.UBase.UObject _m_tag;
      global::TalreLio.System.Boolean _m__res;
      MemoryStream _source = new MemoryStream ();
      BinaryWriter _sink = new UNET.Marshalling.UBinaryWriter (_source);
      {
        
        global::TalreLio.Zaltario.UBase.Symbol _m__op;
        _m__op.Marshall (_sink, new global::Zaltario.UBase.Symbol ("URobustLocation::TagOwnership::retract_fixing_by_tag"));
      }
      _m_tag.Marshall (_sink, ref tag);
      {
        global::TalreLio.Zaltario.UBase.InvocationData _m__invd;
        _m__invd.Marshall (_sink, global::UNET.TES.InvocationDataFactory.CreateInvocationData (_zc));
      }
      Stream _sres = _zc.Invoke (_source, false);
      if (_sres == null) {
        throw new global::Zaltario.UBase.ClientException ("Remote invocation of retract_fixing_by_tag failed", "URobustLocation%TagOwnership");
      }
      BinaryReader _res = new UNET.Marshalling.UBinaryReader (_sres);
      bool _torv;
      _m__res.Unmarshall (_res, out _torv);
      return _torv;
    }


  }

  // ******************** Lopified ReadTransaction ********************
  public class ReadTransaction : IDisposable
  {
    /// <summary>
    /// Null inside a WriteTransaction, which passes null for it to this constructor.
    /// </summary>
    internal global::UNET.TES.ReadTransaction read_xact;
    internal ReadTransaction (global::UNET.TES.ReadTransaction read_xact, Schema _zd)
    {
      this.read_xact = read_xact;
      this._zd = _zd;
    }
    /// <summary>
    /// Schema through which the table functions and cursors reach the table and its indexes.
    /// </summary>
    internal Schema _zd;


    /// <summary>
    /// Disposes only the read transaction; WriteTransaction overrides this.
    /// </summary>
    public virtual void Dispose ()
    {
      ((UNET.Services.BaseDisposable)read_xact).Dispose ();
    }
  }

  // ******************** Lopified WriteTransaction ********************
  public class WriteTransaction : ReadTransaction
  {
    /// <summary>
    /// The transaction that Insert, Update, Delete and ApplyPending pass on to the table.
    /// </summary>
    internal global::UNET.TES.WriteTransaction write_xact;
    /// <summary>
    /// The base receives null for its read transaction, so calling the base Dispose here would
    /// dereference null.
    /// </summary>
    internal WriteTransaction (global::UNET.TES.WriteTransaction write_xact, Schema _zd): base (null, _zd)
    {
      this.write_xact = write_xact;
    }

    /// <summary>
    /// Disposes the write transaction without calling the base, whose read_xact is null here.
    /// </summary>
    public override void Dispose ()
    {
      ((UNET.Services.BaseDisposable)write_xact).Dispose ();
    }

    /// <summary>
    /// Commit and Rollback go straight to the write transaction; neither of them disposes it.
    /// </summary>
    public void Commit ()
    {
      write_xact.Commit ();
    }

    public void Rollback ()
    {
      write_xact.Rollback ();
    }

  }

  // ******************** Lopified TagIsFixedToObject ********************
  public class TagIsFixedToObject
  {

    internal TagIsFixedToObject () {}

    /// <summary>
    /// A row holds a tag, an owner and the offset given with them; the indexes key on tag_ and
    /// owner_.
    /// </summary>
    public struct RowType {
      public global::Zaltario.UBase.UObject tag_;
      public global::Zaltario.UBase.UObject owner_;
      public global::Zaltario.UBase.Vector3D offset_;
              public RowType (global::Zaltario.UBase.UObject tag_, global::Zaltario.UBase.UObject owner_, global::Zaltario.UBase.Vector3D offset_)
      {
        this.tag_ = tag_;
        this.owner_ = owner_;
        this.offset_ = offset_;
      }
    }

    // ----- Table functions -----

    public static void AddInsertHandler (Schema _schema, global::Zaltario.UBase.InsertEventHandler<TagIsFixedToObject.RowType> handler)
    {
      // Handlers are registered on the table of the given schema, not on any transaction.
      _schema._table_TagIsFixedToObject.AddInsertHandler (handler);
    }
    public static void AddUpdateHandler (Schema _schema, global::Zaltario.UBase.UpdateEventHandler<TagIsFixedToObject.RowType> handler)
    {
      _schema._table_TagIsFixedToObject.AddUpdateHandler (handler);
    }
    public static void AddDeleteHandler (Schema _schema, global::Zaltario.UBase.DeleteEventHandler<TagIsFixedToObject.RowType> handler)
    {
      _schema._table_TagIsFixedToObject.AddDeleteHandler (handler);
    }
    /// <summary>
    /// Inserts at once through the write transaction, reaching the table via xact._zd.
    /// </summary>
    public static void Insert (WriteTransaction xact, TagIsFixedToObject.RowType row)
    {
      xact._zd._table_TagIsFixedToObject.Insert (xact.write_xact, row);
    }
    public static void Update (WriteTransaction xact, global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> cursor, TagIsFixedToObject.RowType row)
    {
      // Update and Delete find the row by the cursor's RowId, so the cursor must come from this
      // table's index functions.
      xact._zd._table_TagIsFixedToObject.Update (xact.write_xact, cursor.RowId, row);
    }
    public static void Delete (WriteTransaction xact, global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> cursor)
    {
      xact._zd._table_TagIsFixedToObject.Delete (xact.write_xact, cursor.RowId);
    }
    /// <summary>
    /// The Pending variants pass no transaction to the table; only ApplyPending hands write_xact
    /// over.
    /// </summary>
    public static void InsertPending (WriteTransaction xact, TagIsFixedToObject.RowType row)
    {
      xact._zd._table_TagIsFixedToObject.InsertPending (row);
    }
    public static void UpdatePending (WriteTransaction xact, global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> cursor, TagIsFixedToObject.RowType row)
    {
      xact._zd._table_TagIsFixedToObject.UpdatePending (cursor.RowId, row);
    }
    public static void DeletePending (WriteTransaction xact, global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> cursor)
    {
      xact._zd._table_TagIsFixedToObject.DeletePending (cursor.RowId);
    }
    /// <summary>
    /// Passes write_xact to the table, which applies the pending changes.
    /// </summary>
    public static void ApplyPending (WriteTransaction xact)
    {
      xact._zd._table_TagIsFixedToObject.ApplyPending (xact.write_xact);
    }

    // ----- Index functions -----

    internal struct ___lop_key_owner_
    {
      /// <summary>
      /// Prefix fields that the comparer reads before and after the owner value.
      /// </summary>
      internal global::UNET.TES.IndexPrefix __prefix;
      internal global::Zaltario.UBase.UObject owner_;

      /// <summary>
      /// Key with no owner value and prefix marker 0, used for the bounds of a whole-index cursor.
      /// </summary>
      internal ___lop_key_owner_ (ushort _prefix)
      {
        owner_ = default(global::Zaltario.UBase.UObject);
        __prefix = new UNET.TES.IndexPrefix (0, _prefix);
      }

      /// <summary>
      /// Key carrying an owner, marked with 1 in the prefix.
      /// </summary>
      internal ___lop_key_owner_ (global::Zaltario.UBase.UObject owner_, ushort _prefix)
      {
        this.owner_ = owner_;

        __prefix = new UNET.TES.IndexPrefix (1, _prefix);
      }
    }

    /// <summary>
    /// Orders owner keys by prefix Field(0) first; only where that is 2 does it compare the owners,
    /// and then Field(1).
    /// </summary>
    internal struct ___lop_cmp_owner_ : IComparer<TagIsFixedToObject.___lop_key_owner_>
    {
      public int Compare (TagIsFixedToObject.___lop_key_owner_ one, TagIsFixedToObject.___lop_key_owner_ other)
      {
        // Keys that differ in Field(0) are ordered by that difference alone.
        int __r = one.__prefix.Field (0) - other.__prefix.Field (0);
        if (__r != 0) return __r;
        // An equal Field(0) other than 2 makes the keys compare equal without looking at the
        // owner.
        if (one.__prefix.Field (0) != 2) return 0;

        __r = one.owner_.CompareTo (other.owner_);
        if (__r != 0) return __r;

        // When the owners are equal, Field(1) breaks the tie.
        __r = one.__prefix.Field (1) - other.__prefix.Field (1);
        if (__r != 0) return __r;

        return 0;
      }
    }

    /// <summary>
    /// Cursor over the whole owner index, between bound keys made with 1 and 3. Only the
    /// transaction's schema is used, not its read_xact, so a WriteTransaction works as well.
    /// </summary>
    public static global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> owner_ (ReadTransaction _xact)
    {
      return new global::UNET.TES.Cursor<TagIsFixedToObject.RowType, TagIsFixedToObject.___lop_key_owner_>(_xact._zd._index_table_TagIsFixedToObject_owner_, _xact._zd._table_TagIsFixedToObject, new TagIsFixedToObject.___lop_key_owner_ (1), new TagIsFixedToObject.___lop_key_owner_ (3));
    }
    public static global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> owner_ (ReadTransaction _xact, global::Zaltario.UBase.UObject owner_)
    {
      // Both bounds carry the given owner, with 1 and 3 bracketing the 2 that the projection gives
      // each stored key.
      return new global::UNET.TES.Cursor<TagIsFixedToObject.RowType, TagIsFixedToObject.___lop_key_owner_>(_xact._zd._index_table_TagIsFixedToObject_owner_, _xact._zd._table_TagIsFixedToObject, new TagIsFixedToObject.___lop_key_owner_ (owner_, 1), new TagIsFixedToObject.___lop_key_owner_ (owner_, 3));
    }
    /// <summary>
    /// Tag counterpart of the owner key, with the same prefix markers 0 and 1.
    /// </summary>
    internal struct ___lop_key_tag_
    {
      internal global::UNET.TES.IndexPrefix __prefix;
      internal global::Zaltario.UBase.UObject tag_;

      internal ___lop_key_tag_ (ushort _prefix)
      {
        tag_ = default(global::Zaltario.UBase.UObject);
        __prefix = new UNET.TES.IndexPrefix (0, _prefix);
      }

      internal ___lop_key_tag_ (global::Zaltario.UBase.UObject tag_, ushort _prefix)
      {
        this.tag_ = tag_;

        __prefix = new UNET.TES.IndexPrefix (1, _prefix);
      }
    }

    /// <summary>
    /// Same ordering as the owner comparer, with the tag in place of the owner.
    /// </summary>
    internal struct ___lop_cmp_tag_ : IComparer<TagIsFixedToObject.___lop_key_tag_>
    {
      public int Compare (TagIsFixedToObject.___lop_key_tag_ one, TagIsFixedToObject.___lop_key_tag_ other)
      {
        int __r = one.__prefix.Field (0) - other.__prefix.Field (0);
        if (__r != 0) return __r;
        if (one.__prefix.Field (0) != 2) return 0;

        __r = one.tag_.CompareTo (other.tag_);
        if (__r != 0) return __r;

        __r = one.__prefix.Field (1) - other.__prefix.Field (1);
        if (__r != 0) return __r;

        return 0;
      }
    }

    /// <summary>
    /// Cursor over the whole tag index, between bound keys made with 1 and 3.
    /// </summary>
    public static global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> tag_ (ReadTransaction _xact)
    {
      return new global::UNET.TES.Cursor<TagIsFixedToObject.RowType, TagIsFixedToObject.___lop_key_tag_>(_xact._zd._index_table_TagIsFixedToObject_tag_, _xact._zd._table_TagIsFixedToObject, new TagIsFixedToObject.___lop_key_tag_ (1), new TagIsFixedToObject.___lop_key_tag_ (3));
    }
    /// <summary>
    /// Both bounds carry the given tag, with 1 and 3 bracketing the 2 of stored tag keys.
    /// </summary>
    public static global::Zaltario.UBase.ICursor<TagIsFixedToObject.RowType> tag_ (ReadTransaction _xact, global::Zaltario.UBase.UObject tag_)
    {
      return new global::UNET.TES.Cursor<TagIsFixedToObject.RowType, TagIsFixedToObject.___lop_key_tag_>(_xact._zd._index_table_TagIsFixedToObject_tag_, _xact._zd._table_TagIsFixedToObject, new TagIsFixedToObject.___lop_key_tag_ (tag_, 1), new TagIsFixedToObject.___lop_key_tag_ (tag_, 3));
    }
  }
}
