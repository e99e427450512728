/*
 * Exposes the UName Config schema over UNET.TES, both as a client stub and as a server dispatcher
 * for four remote procedures on two tables. A caller builds a Schema and may add converters. It
 * then either calls ConnectAsClient and invokes the procedures, which marshal their arguments and
 * wait for the reply, or calls ConnectAsServer and pumps Dispatch, which routes each request
 * through _Server.Execute to the supplied Server implementation. Read and write transactions wrap
 * UNET.TES transactions over the same underlying schema. Each client method writes fields in
 * exactly the order Execute reads them, so both sides must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

using Zaltario.UBase;
using Zaltario.UCell;

using UNET.Marshalling;
using UNET.Services;
using UNET.TES;

namespace Zaltario.UName.Config
{
    /// <summary>
    /// Server-side dispatcher bound to one Schema and the user's Server implementation. The base
    /// class receives the underlying UNET.TES schema and a multicast endpoint derived from the
    /// service name.
    /// </summary>
    internal class _Server : UNET.TES.Server
    {
        /// <summary>
        /// Its InvocationData is overwritten before each upcall, so the implementation can read the
        /// caller's invocation details from the schema it is handed.
        /// </summary>
        private Schema _schema;
        /// <summary>
        /// User implementation that receives the upcalls.
        /// </summary>
        private Server _server;
        /// <summary>
        /// The service name both picks the multicast endpoint through
        /// MulticastAssignment.AssignMcast and is passed on as the service identity; the other base
        /// arguments are fixed.
        /// </summary>
        internal _Server (Schema _zd, Server _zs, String service_name) : 
            base(_zd._zd, 
            (System.Net.IPEndPoint)MulticastAssignment.AssignMcast (service_name),
            service_name, "UName", "Config", 0, true)
        {
            this._schema = _zd;
            this._server = _zs;
        }
        /// <summary>
        /// Same as the constructor above, but also hands the cell to the base server; used by
        /// ConnectAsServer's cell overload.
        /// </summary>
        internal _Server (Schema _zd, Server _zs, String service_name, UCell.Cell cell) : 
            base(_zd._zd, 
                (System.Net.IPEndPoint)MulticastAssignment.AssignMcast (service_name),
                cell, service_name, "UName", "Config", 0, true)
        {
            this._schema = _zd;
            this._server = _zs;
        }
        

        /// <summary>
        /// Returns true when the operation name matches one of the four procedures and any reply
        /// has been written to _sink, and false for any other name. The operation symbol arrives as
        /// _op, not from _source, so each case reads only the arguments, in the order the matching
        /// Schema client method wrote them.
        /// </summary>
        public override bool Execute(Symbol _op, UBinaryReader _source, UBinaryWriter _sink)
        {
            switch (_op.ToString ()) {
            case "UName::Config::assert_unique_name":
            {
                Symbol t; 
                // Argument order must match the client: the symbol first, then any string, then
                // InvocationData last.
                default(TalreLio.Zaltario.UBase.Symbol).Unmarshall(_source,out t);
                InvocationData _inv; 
                default(TalreLio.Zaltario.UBase.InvocationData).Unmarshall(_source,out _inv);
                // The operation is filled in on the server side from _op before the data is
                // published on the schema.
                _inv.Operation = _op;
                _schema.InvocationData = _inv;
                Boolean _result;
                try
                {
                    _result = _server.assert_unique_name(_schema,t);
                }
                catch (Exception e)
                {
                    // Any exception from the implementation is wrapped, so callers of Execute see
                    // an UpcallException carrying the original as its inner exception.
                    throw new UpcallException("Server upcall of assert_unique_name failed",e);
                }
                // The Boolean is the only thing written to _sink, and the client reads exactly one
                // Boolean back.
                default(TalreLio.System.Boolean).Marshall(_sink,ref _result);
                return true;
            }
            case "UName::Config::retract_unique_name":
            {
                Symbol t; 
                default(TalreLio.Zaltario.UBase.Symbol).Unmarshall(_source,out t);
                InvocationData _inv; 
                default(TalreLio.Zaltario.UBase.InvocationData).Unmarshall(_source,out _inv);
                _inv.Operation = _op;
                _schema.InvocationData = _inv;

                try
                {
                    // Void procedure: nothing is written to _sink, and the client's
                    // retract_unique_name reads nothing from the reply.
                    _server.retract_unique_name(_schema,t);
                }
                catch (Exception e)
                {
                    throw new UpcallException("Server upcall of retract_unique_name failed",e);
                }
                return true;
            }
            case "UName::Config::assert_user_visible":
            {
                Symbol t; 
                default(TalreLio.Zaltario.UBase.Symbol).Unmarshall(_source,out t);
                String visible_name; 
                // visible_name sits between the symbol and InvocationData, matching
                // assert_user_visible on the client.
                default(TalreLio.System.String).Unmarshall(_source,out visible_name);
                InvocationData _inv; 
                default(TalreLio.Zaltario.UBase.InvocationData).Unmarshall(_source,out _inv);
                _inv.Operation = _op;
                _schema.InvocationData = _inv;
                Boolean _result;
                try
                {
                    _result = _server.assert_user_visible(_schema,t,visible_name);
                }
                catch (Exception e)
                {
                    throw new UpcallException("Server upcall of assert_user_visible failed",e);
                }
                default(TalreLio.System.Boolean).Marshall(_sink,ref _result);
                return true;
            }
            case "UName::Config::retract_user_visible":
            {
                Symbol t; 
                default(TalreLio.Zaltario.UBase.Symbol).Unmarshall(_source,out t);
                InvocationData _inv; 
                default(TalreLio.Zaltario.UBase.InvocationData).Unmarshall(_source,out _inv);
                _inv.Operation = _op;
                _schema.InvocationData = _inv;
                Boolean _result;
                try
                {
                    _result = _server.retract_user_visible(_schema,t);
                }
                catch (Exception e)
                {
                    throw new UpcallException("Server upcall of retract_user_visible failed",e);
                }
                default(TalreLio.System.Boolean).Marshall(_sink,ref _result);
                return true;
            }
            }
            // Unrecognized operation names end here without touching _sink.
            return false;
        }
    }

    /// <summary>
    /// Typed facade over one UNET.TES.Schema holding the HasUniqueName and IsUserVisible tables.
    /// The same instance serves as a client or a server depending on which Connect method is
    /// called.
    /// </summary>
    public class Schema : IConvertibleSchema,IDisposable
    {
        /// <summary>
        /// Underlying schema shared with transactions and _Server. _zc is set only by
        /// ConnectAsClient and _zs only by ConnectAsServer, and Disconnect clears both.
        /// </summary>
        internal UNET.TES.Schema _zd;
        internal UNET.TES.Client _zc;
        /// <summary>
        /// Created only when ConnectAsServer is called with persistent set.
        /// </summary>
        private UNET.TES.Persistent _zp;
        /// <summary>
        /// Converters collected by AddConverter and handed to the persistent store once, in
        /// CreateSchemaContents.
        /// </summary>
        private List<SchemaConverter> _zl;
        private _Server _zs;

        private bool _rxpo;
        /// <summary>
        /// When true, ReadTransaction skips both its dataless check and its disconnected check.
        /// </summary>
        public bool ReadTransactionPreconditionOverride
        {
            get { return _rxpo; } 
            set { _rxpo = value; }
        }
        /// <summary>
        /// Null when not connected as a client; otherwise whatever the client reports.
        /// </summary>
        public ZeroedBinaryString AuthenticatedUser
        {
            get 
            {
                if (_zc == null) 
                {
                    return null; 
                }
                return _zc.GetAuthenticatedUser();
            }
        }
        private InvocationData _invd;
        /// <summary>
        /// Set by _Server.Execute just before each upcall. It holds the most recent call's data,
        /// not a separate value per call.
        /// </summary>
        public InvocationData InvocationData
        {
            get { return _invd; } 
            set { _invd = value; }
        }
		
        /// <summary>
        /// A dataless schema builds the tables without their indexes. Such a schema can't open read
        /// transactions without the override, and WriteTransaction returns null for it.
        /// </summary>
        public Schema(bool dataless)
        {
            _zl = new List<SchemaConverter>();
			
            _zd = new UNET.TES.Schema(dataless);
			
            this._table_HasUniqueName = new UNET.TES.Table<HasUniqueName.RowType>
                (_zd,default(TalreLio.Zaltario.UName.Config.HasUniqueName.RowType),default(Zaltario.UBase.DictionaryMarshaller<ulong,TalreLio.System.UInt64,HasUniqueName.RowType,TalreLio.Zaltario.UName.Config.HasUniqueName.RowType>));
            if (!dataless)
            {
                // Index keyed on the row's type_ field; each row's key is built with prefix
                // argument 2.
                this._index_table_HasUniqueName_type_ = new UNET.TES.Index<HasUniqueName.RowType,HasUniqueName.___lop_key_type_>
                    (_table_HasUniqueName,new UNET.TES.Projection<HasUniqueName.RowType,HasUniqueName.___lop_key_type_>
                     ((HasUniqueName.RowType _x) => { return new HasUniqueName.___lop_key_type_(_x.type_,2); }),
                     new HasUniqueName.___lop_cmp_type_());
            }
            this._table_IsUserVisible = new UNET.TES.Table<IsUserVisible.RowType>
                (_zd,default(TalreLio.Zaltario.UName.Config.IsUserVisible.RowType),default(Zaltario.UBase.DictionaryMarshaller<ulong,TalreLio.System.UInt64,IsUserVisible.RowType,TalreLio.Zaltario.UName.Config.IsUserVisible.RowType>));
            if (!dataless)
            {
                this._index_table_IsUserVisible_type_ = new UNET.TES.Index<IsUserVisible.RowType,IsUserVisible.___lop_key_type_>
                    (_table_IsUserVisible,new UNET.TES.Projection<IsUserVisible.RowType,IsUserVisible.___lop_key_type_>
                     ((IsUserVisible.RowType _x) => { return new IsUserVisible.___lop_key_type_(_x.type_,2); }),
                     new IsUserVisible.___lop_cmp_type_());
            }
        }
        
        internal UNET.TES.Table<HasUniqueName.RowType> _table_HasUniqueName;
        internal UNET.TES.Index<HasUniqueName.RowType,HasUniqueName.___lop_key_type_> _index_table_HasUniqueName_type_;
        internal UNET.TES.Table<IsUserVisible.RowType> _table_IsUserVisible;
        internal UNET.TES.Index<IsUserVisible.RowType,IsUserVisible.___lop_key_type_> _index_table_IsUserVisible_type_;

        /// <summary>
        /// Disposing only disconnects: the tables and any persistent store in _zp are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            DisposeManaged();
            GC.SuppressFinalize(this);
        }
        protected virtual void DisposeManaged()
        {
            Disconnect();
        }
        /// <summary>
        /// Disposes the client and server connections if present and nulls them. A second call then
        /// does nothing, and later remote calls throw ClientException.
        /// </summary>
        public void Disconnect()
        {
            if (this._zc != null)
            {
                this._zc.Dispose();
            }
            this._zc = null;
            if (this._zs != null)
            {
                this._zs.Dispose();
            }
            this._zs = null;
        }
        
        /// <summary>
        /// Each call makes a new hook attached to the underlying schema.
        /// </summary>
        public SchemaConversionHook GetHook()
        {
            SchemaConversionHook hook = new SchemaConversionHook();
            hook.Hook(_zd);
            return hook;
        }
        
        /// <summary>
        /// Only converters added before ConnectAsServer with persistent set reach the store; later
        /// additions are never passed on.
        /// </summary>
        public void AddConverter(SchemaConverter converter)
        {
            this._zl.Add(converter);
        }
        
        /// <summary>
        /// Needs data and a live connection unless the override is set. With neither a client nor a
        /// server connected, it throws ClientException.
        /// </summary>
        public ReadTransaction ReadTransaction()
        {
            if (!ReadTransactionPreconditionOverride && _zd.IsDataless())
            {
                throw new ClientException("Attempt to create ReadTransaction on dataless schema","UName%Config");
            }
            if (!ReadTransactionPreconditionOverride && this._zs == null && (this._zc == null))
            {
                throw new ClientException("Attempt to create ReadTransaction on disconnected schema","UName%Config");
            }
			
            return new ReadTransaction(new UNET.TES.ReadTransaction(this._zd),this);
        }
        /// <summary>
        /// Returns null rather than throwing for a dataless schema, so callers must check the
        /// result.
        /// </summary>
        public WriteTransaction WriteTransaction()
        {
            WriteTransaction _xact = null;
            if (!_zd.IsDataless())
            {
                _xact = new WriteTransaction(new UNET.TES.WriteTransaction(this._zd),this);
            }
            return _xact;
        }
        public void ConnectAsClient()
        {
            ConnectAsClient(null);
        }
        /// <summary>
        /// The service name is UName%Config, prefixed by the cell name and a % when one is given;
        /// for example, cell name A gives A%UName%Config. Sync runs right after connecting, before
        /// this method returns.
        /// </summary>
        public void ConnectAsClient(String cell_name)
        {
            String service_name = "UName%Config";
            if (cell_name != null)
            {
                service_name = cell_name + "%" + service_name;
            }
            this._zc = new UNET.TES.Client(this._zd,service_name,true);
            this._zc.Sync();
        }
        
        /// <summary>
        /// Sets up persistence and keys first, then starts serving under UName%Config. Dispatch
        /// must be called afterwards to handle requests.
        /// </summary>
        public void ConnectAsServer(Server service_impl,bool persistent,uint schema_major_version,uint schema_minor_version)
        {
            String service_name = "UName%Config";
            CreateSchemaContents(service_impl ,persistent, service_name, schema_major_version, schema_minor_version);
            this._zs = new _Server(this,service_impl,service_name);
        }

        public void ConnectAsServer(Server service_impl,bool persistent,uint schema_major_version,uint schema_minor_version,UCell.Cell cell)
        {
            // The cell variant prefixes the cell id; for example, id 7 gives 7%UName%Config.
            String service_name = cell.Id.ToString() + "%UName%Config";
            CreateSchemaContents(service_impl , persistent, service_name, schema_major_version, schema_minor_version);
            this._zs = new _Server(this,service_impl,service_name,cell);
        }

        /// <summary>
        /// When persistent, converters are added to the store before Init runs with the service
        /// name. Key setup on both indexes follows in either case.
        /// </summary>
        void CreateSchemaContents(Server service_impl, bool persistent, String service_name, uint schema_major_version, uint schema_minor_version)
        {
            if (persistent)
            {
                this._zp = new UNET.TES.Persistent(_zd,300,schema_major_version,schema_minor_version);
                foreach (SchemaConverter converter in this._zl)
                {
                    _zp.AddConverter(converter);
                }
                this._zp.Init(service_name);
            }
            // The IsKey objects are not kept; these lines run only for their construction over the
            // two type_ indexes.
            new UNET.TES.IsKey<HasUniqueName.RowType,HasUniqueName.___lop_key_type_>(this._index_table_HasUniqueName_type_);
            new UNET.TES.IsKey<IsUserVisible.RowType,IsUserVisible.___lop_key_type_>(this._index_table_IsUserVisible_type_);
        }
        
        /// <summary>
        /// Requires ConnectAsServer first: before that _zs is null and this throws
        /// NullReferenceException. The timeout is passed straight to Serve.
        /// </summary>
        public void Dispatch(int timeout)
        {
            this._zs.Serve(timeout);
        }
        
        public void AddCommitHandler(CommitEventHandler handler)
        {
            this._zd.AddUserCommitHandler(handler);
        }
        public void AddEstablishHandler(EstablishEventHandler handler)
        {
            this._zd.AddUserEstablishHandler(handler);
        }
        public void AddInvalidHandler(InvalidEventHandler handler)
        {
            this._zd.AddUserInvalidHandler(handler);
        }

        /// <summary>
        /// Client stub: writes the operation name, t and a fresh InvocationData built from the
        /// client, sends them with Invoke, and reads one Boolean back. It throws ClientException if
        /// the reply stream is null or if ConnectAsClient was never called.
        /// </summary>
        public bool assert_unique_name(Symbol t)
        {
            if (this._zc == null)
            {
                throw new ClientException("Attempt to invoke remote procedure assert_unique_name on disconnected client schema","UName%Config");
            }
            System.IO.MemoryStream _mem = new System.IO.MemoryStream ();
            System.IO.BinaryWriter _sink = new UBinaryWriter(_mem);
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, new Symbol("UName::Config::assert_unique_name"));
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, ref t);
            default(TalreLio.Zaltario.UBase.InvocationData).Marshall(_sink,
                                                                                  InvocationDataFactory.CreateInvocationData(_zc));
            Stream _regdata = this._zc.Invoke (_mem,false);
            if (_regdata == null)
            {
                throw new ClientException("Remote invocation of assert_unique_name failed","UName%Config");
            }
            System.IO.BinaryReader _source = new UBinaryReader (_regdata);
            Boolean _result;
            default(TalreLio.System.Boolean).Unmarshall(_source,out _result);
            return _result;
        }
        public void retract_unique_name(Symbol t)
        {
            if (this._zc == null)
            {
                throw new ClientException("Attempt to invoke remote procedure retract_unique_name on disconnected client schema","UName%Config");
            }
            System.IO.MemoryStream _mem = new System.IO.MemoryStream ();
            System.IO.BinaryWriter _sink = new UBinaryWriter(_mem);
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, new Symbol("UName::Config::retract_unique_name"));
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, ref t);
            default(TalreLio.Zaltario.UBase.InvocationData).Marshall(_sink,
                                                                                  InvocationDataFactory.CreateInvocationData(_zc));
            Stream _regdata = this._zc.Invoke (_mem,false);
            if (_regdata == null)
            {
                throw new ClientException("Remote invocation of retract_unique_name failed","UName%Config");
            }
            // The reply is wrapped but nothing is read, since the procedure returns no value.
            new UBinaryReader (_regdata);
        }
        /// <summary>
        /// visible_name is marshalled after t and before InvocationData, the order in which Execute
        /// reads them.
        /// </summary>
        public bool assert_user_visible(Symbol t,String visible_name)
        {
            if (this._zc == null)
            {
                throw new ClientException("Attempt to invoke remote procedure assert_user_visible on disconnected client schema","UName%Config");
            }
            System.IO.MemoryStream _mem = new System.IO.MemoryStream ();
            System.IO.BinaryWriter _sink = new UBinaryWriter(_mem);
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, new Symbol("UName::Config::assert_user_visible"));
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, ref t);
            default(TalreLio.System.String).Marshall(_sink, ref visible_name);
            default(TalreLio.Zaltario.UBase.InvocationData).Marshall(_sink,
                                                                                  InvocationDataFactory.CreateInvocationData(_zc));
            Stream _regdata = this._zc.Invoke (_mem,false);
            if (_regdata == null)
            {
                throw new ClientException("Remote invocation of assert_user_visible failed","UName%Config");
            }
            System.IO.BinaryReader _source = new UBinaryReader (_regdata);
            Boolean _result;
            default(TalreLio.System.Boolean).Unmarshall(_source,out _result);
            return _result;
        }
        public bool retract_user_visible(Symbol t)
        {
            if (this._zc == null)
            {
                throw new ClientException("Attempt to invoke remote procedure retract_user_visible on disconnected client schema","UName%Config");
            }
            System.IO.MemoryStream _mem = new System.IO.MemoryStream ();
            System.IO.BinaryWriter _sink = new UBinaryWriter(_mem);
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, new Symbol("UName::Config::retract_user_visible"));
            default(TalreLio.Zaltario.UBase.Symbol).Marshall(_sink, ref t);
            default(TalreLio.Zaltario.UBase.InvocationData).Marshall(_sink,
                                                                                  InvocationDataFactory.CreateInvocationData(_zc));
            Stream _regdata = this._zc.Invoke (_mem,false);
            if (_regdata == null)
            {
                throw new ClientException("Remote invocation of retract_user_visible failed","UName%Config");
            }
            System.IO.BinaryReader _source = new UBinaryReader (_regdata);
            Boolean _result;
            default(TalreLio.System.Boolean).Unmarshall(_source,out _result);
            return _result;
        }
    }
    
    /// <summary>
    /// Keeps the schema so the table helpers can reach its tables and indexes through the
    /// transaction.
    /// </summary>
    public class ReadTransaction : IDisposable
    {
        internal Schema _zd;
        internal UNET.TES.ReadTransaction read_xact;
		
        internal ReadTransaction(UNET.TES.ReadTransaction read_xact,Schema _zd)
        {
            this.read_xact = read_xact;
            this._zd = _zd;
        }

        /// <summary>
        /// Virtual so that WriteTransaction can dispose its own handle instead, since its read_xact
        /// is null.
        /// </summary>
        public virtual void Dispose()
        {
            this.read_xact.Dispose();
        }
    }
    
    /// <summary>
    /// Passes null as the base read handle and keeps the write handle; table writes go through
    /// write_xact.
    /// </summary>
    public class WriteTransaction : ReadTransaction
    {
        internal UNET.TES.WriteTransaction write_xact;
		
        internal WriteTransaction (UNET.TES.WriteTransaction write_xact,Schema _zd) : base(null,_zd)
        {
            this.write_xact = write_xact;
        }

        /// <summary>
        /// Disposes only write_xact; the base Dispose isn't called because read_xact is null here.
        /// </summary>
        public override void Dispose()
        {
            this.write_xact.Dispose();
        }
        public void Commit()
        {
            this.write_xact.Commit();
        }
        public void Rollback()
        {
            this.write_xact.Rollback();
        }
    }
}
