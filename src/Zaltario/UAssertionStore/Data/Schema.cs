/*
 * Wraps a UNET.TES schema that holds one Assertions table and lets it act as a client, a server,
 * or neither. ConnectAsClient opens the client connection that the persistent_* and transient_*
 * calls need; each call writes the operation symbol, its arguments and the client's InvocationData
 * into a memory stream and invokes the service. ConnectAsServer first sets up optional persistence
 * with any converters added beforehand, then creates the server that Dispatch drives.
 * ReadTransaction and WriteTransaction wrap the UNET transactions, and Assertions reaches the
 * table through them. Disconnect, also reached from Dispose, releases whichever connection is
 * open.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Zaltario.UCell;
using Zaltario.UBase;
using UNET.Marshalling;
using UNET.Services;
using UNET.TES;


namespace Zaltario.UAssertionStore.Data
{
    /// <summary>
    /// Entry point for the UAssertionStore%Data service; which connect method was called decides
    /// whether the remote calls or Dispatch can be used.
    /// </summary>
    public class Schema : IConvertibleSchema, IDisposable
    {
        /// <summary>
        /// Underlying UNET schema that the table, transactions, handlers and persistence all attach
        /// to.
        /// </summary>
        internal UNET.TES.Schema _zd;
        /// <summary>
        /// Set by ConnectAsClient; every remote call throws ClientException while it is null.
        /// </summary>
        internal Client _zc;
        /// <summary>
        /// Created only when ConnectAsServer is asked for persistence.
        /// </summary>
        private Persistent _zp;
        /// <summary>
        /// Converters collected by AddConverter and handed to persistence when the server is
        /// connected.
        /// </summary>
        private List<SchemaConverter> _zl;
        private _Server _zs;
        /// <summary>
        /// When true, ReadTransaction skips both its dataless check and its connection check.
        /// </summary>
        private bool _rxpo = false;
        /// <summary>
        /// Exposed through the InvocationData property; no method of Schema reads it.
        /// </summary>
        private InvocationData _invd;
        /// <summary>
        /// The only table; it is created in the constructor, even for a dataless schema.
        /// </summary>
        internal Table<AssertionRow> _table_Assertions;

        public Schema(bool dataless)
        {
            _zl = new List<SchemaConverter>();
            _zd = new UNET.TES.Schema(dataless);
            // The marshaller pairs UInt64 keys with AssertionRow values for the table.
            _table_Assertions = new Table<AssertionRow>(_zd, new TalreLio.Zaltario.UAssertionStore.AssertionRow(), new DictionaryMarshaller<UInt64, TalreLio.System.UInt64, AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>());
        }

        public bool ReadTransactionPreconditionOverride
        {
            set { _rxpo = value; }
            get { return _rxpo; }
        }

        /// <summary>
        /// Null unless connected as a client; a schema connected only as a server has no
        /// authenticated user here.
        /// </summary>
        public ZeroedBinaryString AuthenticatedUser
        {
            get
            {
                if (_zc == null)
                    return null;
                else
                    return _zc.GetAuthenticatedUser();
            }
        }

        public InvocationData InvocationData
        {
            get { return _invd; }
            set { _invd = value; }
        }

        public void Dispose()
        {
            DisposeManaged();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subclasses can override this to release more of their own state on Dispose.
        /// </summary>
        protected virtual void DisposeManaged()
        {
            Disconnect();
        }

        /// <summary>
        /// Each reference is cleared after it is disposed, so a second call does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (_zc != null) ((BaseDisposable)_zc).Dispose();
            _zc = null;
            if (_zs != null) _zs.Dispose();
            _zs = null;
        }

        /// <summary>
        /// Returns a new hook attached to the underlying schema on every call.
        /// </summary>
        public SchemaConversionHook GetHook()
        {
            SchemaConversionHook hook = new SchemaConversionHook();
            hook.Hook(_zd);
            return hook;
        }

        /// <summary>
        /// Only converters added before a persistent ConnectAsServer reach persistence, because the
        /// list is read once there.
        /// </summary>
        public void AddConverter(SchemaConverter converter)
        {
            _zl.Add(converter);
        }

        /// <summary>
        /// Throws for a dataless schema, or when neither client nor server is connected, unless
        /// ReadTransactionPreconditionOverride is set.
        /// </summary>
        public ReadTransaction ReadTransaction()
        {
            if (!ReadTransactionPreconditionOverride && _zd.IsDataless())
                throw new ClientException("Attempt to create ReadTransaction on dataless schema", "UAssertionStore%Data");
            if (!ReadTransactionPreconditionOverride && _zs == null && _zc == null)
                throw new ClientException("Attempt to create ReadTransaction on disconnected schema", "UAssertionStore%Data");
            return new ReadTransaction(new UNET.TES.ReadTransaction(_zd), this);
        }

        /// <summary>
        /// Returns null on a dataless schema instead of throwing and checks no connection, so
        /// callers must handle null.
        /// </summary>
        public WriteTransaction WriteTransaction()
        {
            WriteTransaction rv = null;
            if (!_zd.IsDataless())
                rv = new WriteTransaction(new UNET.TES.WriteTransaction(_zd), this);
            return rv;
        }

        public void ConnectAsClient()
        {
            this.ConnectAsClient(null);
        }

        /// <summary>
        /// With cell name "c1" the service becomes "c1%UAssertionStore%Data"; null keeps the plain
        /// name. Sync runs right after the client is created.
        /// </summary>
        public void ConnectAsClient(System.String cell_name)
        {
            string service_name = "UAssertionStore%Data";
            if (cell_name != null)
                service_name = cell_name + "%" + service_name;
            _zc = new Client(_zd, service_name, true);
            _zc.Sync();
        }

        /// <summary>
        /// Persistence is set up before the server is created, so converters added earlier are
        /// already registered by then.
        /// </summary>
        public void ConnectAsServer(Zaltario.UAssertionStore.Data.Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
        {
            string service_name = "UAssertionStore%Data";
            CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
            _zs = new _Server(this, service_impl, service_name);
        }

        public void ConnectAsServer(Zaltario.UAssertionStore.Data.Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Zaltario.UCell.Cell cell)
        {
            // The cell id is prefixed as "<id>%UAssertionStore%Data", and this same name is used
            // for both persistence and the server.
            string service_name = cell.Id.ToString() + "%UAssertionStore%Data";
            CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
            _zs = new _Server(this, service_impl, service_name, cell);
        }

        /// <summary>
        /// Does nothing unless persistent is true; then it registers every collected converter
        /// before Init runs with the service name.
        /// </summary>
        private void CreateSchemaContents(Zaltario.UAssertionStore.Data.Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version)
        {
            if (persistent) {
                _zp = new Persistent(_zd, 300, schema_major_version, schema_minor_version);
                foreach (SchemaConverter converter in _zl)
                    _zp.AddConverter(converter);
                _zp.Init(service_name);
            }
        }

        /// <summary>
        /// Needs ConnectAsServer first; without a server, _zs is null and this throws
        /// NullReferenceException.
        /// </summary>
        public void Dispatch(int timeout)
        {
            _zs.Serve(timeout);
        }

        /// <summary>
        /// Handlers are registered on the underlying schema, which Disconnect does not touch.
        /// </summary>
        public void AddCommitHandler(CommitEventHandler handler)
        {
            _zd.AddUserCommitHandler(handler);
        }

        public void AddEstablishHandler(EstablishEventHandler handler)
        {
            _zd.AddUserEstablishHandler(handler);
        }

        public void AddInvalidHandler(InvalidEventHandler handler)
        {
            _zd.AddUserInvalidHandler(handler);
        }

        /// <summary>
        /// Request layout: the operation symbol, the row, then InvocationData built from the
        /// client; the receiving side must read them in that order.
        /// </summary>
        public void persistent_assert(Zaltario.UAssertionStore.AssertionRow row)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure persistent_assert on disconnected client schema", "UAssertionStore%Data");
            TalreLio.Zaltario.UAssertionStore.AssertionRow row___ = new TalreLio.Zaltario.UAssertionStore.AssertionRow();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::persistent_assert"));
            row___.Marshall(_sink, ref row);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            // The persistent calls pass false to Invoke, the transient ones true; here a reply
            // stream is expected.
            Stream stream = _zc.Invoke(_stream, false);
            // A null reply stream counts as failure and is raised as ClientException.
            if (stream == null)
                throw new ClientException("Remote invocation of persistent_assert failed", "UAssertionStore%Data");
            UBinaryReader _source = new UBinaryReader(stream);
        }

        /// <summary>
        /// Same request layout and failure check as persistent_assert; only the operation name
        /// differs.
        /// </summary>
        public void persistent_retract(Zaltario.UAssertionStore.AssertionRow row)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure persistent_retract on disconnected client schema", "UAssertionStore%Data");
            TalreLio.Zaltario.UAssertionStore.AssertionRow row___ = new TalreLio.Zaltario.UAssertionStore.AssertionRow();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::persistent_retract"));
            row___.Marshall(_sink, ref row);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            Stream stream = _zc.Invoke(_stream, false);
            if (stream == null)
                throw new ClientException("Remote invocation of persistent_retract failed", "UAssertionStore%Data");
            UBinaryReader _source = new UBinaryReader(stream);
        }

        /// <summary>
        /// Writes the type symbol, then the values blob, before the invocation data.
        /// </summary>
        public void persistent_retract_all(Symbol assertion_type, Blob values)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure persistent_retract_all on disconnected client schema", "UAssertionStore%Data");
            TalreLio.Zaltario.UBase.Symbol assertion_type___ = new TalreLio.Zaltario.UBase.Symbol();
            TalreLio.Zaltario.UBase.Blob values___ = new TalreLio.Zaltario.UBase.Blob();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::persistent_retract_all"));
            assertion_type___.Marshall(_sink, ref assertion_type);
            values___.Marshall(_sink, ref values);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            Stream stream = _zc.Invoke(_stream, false);
            if (stream == null)
                throw new ClientException("Remote invocation of persistent_retract_all failed", "UAssertionStore%Data");
            UBinaryReader _source = new UBinaryReader(stream);
        }

        /// <summary>
        /// Both lists go in one request, with to_assert written before to_retract.
        /// </summary>
        public void persistent_apply_batch(List<Zaltario.UAssertionStore.AssertionRow> to_assert, List<Zaltario.UAssertionStore.AssertionRow> to_retract)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure persistent_apply_batch on disconnected client schema", "UAssertionStore%Data");
            TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow> to_assert___ = new TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>();
            TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow> to_retract___ = new TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::persistent_apply_batch"));
            to_assert___.Marshall(_sink, ref to_assert);
            to_retract___.Marshall(_sink, ref to_retract);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            Stream stream = _zc.Invoke(_stream, false);
            if (stream == null)
                throw new ClientException("Remote invocation of persistent_apply_batch failed", "UAssertionStore%Data");
            UBinaryReader _source = new UBinaryReader(stream);
        }

        /// <summary>
        /// Passes true to Invoke and ignores its return value, so unlike the persistent calls no
        /// reply is checked and no failure is raised after sending.
        /// </summary>
        public void transient_assert(Zaltario.UAssertionStore.AssertionRow row)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure transient_assert on disconnected client schema", "UAssertionStore%Data");
            TalreLio.Zaltario.UAssertionStore.AssertionRow row___ = new TalreLio.Zaltario.UAssertionStore.AssertionRow();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::transient_assert"));
            row___.Marshall(_sink, ref row);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            _zc.Invoke(_stream, true);
        }

        /// <summary>
        /// Same as transient_assert, with the retract operation name.
        /// </summary>
        public void transient_retract(Zaltario.UAssertionStore.AssertionRow row)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure transient_retract on disconnected client schema", "UAssertionStore%Data");
            TalreLio.Zaltario.UAssertionStore.AssertionRow row___ = new TalreLio.Zaltario.UAssertionStore.AssertionRow();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::transient_retract"));
            row___.Marshall(_sink, ref row);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            _zc.Invoke(_stream, true);
        }

        /// <summary>
        /// Same argument order as persistent_retract_all, without the reply check.
        /// </summary>
        public void transient_retract_all(Symbol assertion_type, Blob values)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure transient_retract_all on disconnected client schema", "UAssertionStore%Data");
            TalreLio.Zaltario.UBase.Symbol assertion_type___ = new TalreLio.Zaltario.UBase.Symbol();
            TalreLio.Zaltario.UBase.Blob values___ = new TalreLio.Zaltario.UBase.Blob();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::transient_retract_all"));
            assertion_type___.Marshall(_sink, ref assertion_type);
            values___.Marshall(_sink, ref values);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            _zc.Invoke(_stream, true);
        }

        /// <summary>
        /// Transient form of the batch: the same list order and no reply check.
        /// </summary>
        public void transient_apply_batch(List<Zaltario.UAssertionStore.AssertionRow> to_assert, List<Zaltario.UAssertionStore.AssertionRow> to_retract)
        {
            if (_zc == null)
                throw new ClientException("Attempt to invoke remote procedure transient_apply_batch on disconnected client schema", "UAssertionStore%Data");
            TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow> to_assert___ = new TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>();
            TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow> to_retract___ = new TalreLio.System.Collections.Generic.List<Zaltario.UAssertionStore.AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>();
            MemoryStream _stream = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_stream);
            new TalreLio.Zaltario.UBase.Symbol().Marshall(_sink, new Symbol("UAssertionStore::Data::transient_apply_batch"));
            to_assert___.Marshall(_sink, ref to_assert);
            to_retract___.Marshall(_sink, ref to_retract);
            new TalreLio.Zaltario.UBase.InvocationData().Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
            _zc.Invoke(_stream, true);
        }

    }

    /// <summary>
    /// Pairs a UNET read transaction with the schema whose table it reads.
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

        public virtual void Dispose()
        {
            read_xact.Dispose();
        }
    }

    /// <summary>
    /// The base is given a null read transaction, and the write transaction is held in its own
    /// field.
    /// </summary>
    public class WriteTransaction : ReadTransaction
    {
        internal UNET.TES.WriteTransaction write_xact;

        internal WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _zd) : base(null, _zd)
        {
            this.write_xact = write_xact;
        }

        /// <summary>
        /// Overridden so disposal goes to the write transaction; the base Dispose would call
        /// Dispose on the null read transaction.
        /// </summary>
        public override void Dispose()
        {
            write_xact.Dispose();
        }

        public void Commit()
        {
            write_xact.Commit();
        }

        public void Rollback()
        {
            write_xact.Rollback();
        }
    }

    /// <summary>
    /// Static operations on the Assertions table, each reaching the table through a schema or a
    /// transaction.
    /// </summary>
    public class Assertions
    {
        internal Assertions() { }

        /// <summary>
        /// Handlers attach to the table of the given schema, so they apply to every transaction on
        /// it.
        /// </summary>
        public static void AddInsertHandler(Schema _schema, InsertEventHandler<AssertionRow> handler)
        {
            _schema._table_Assertions.AddInsertHandler(handler);
        }

        public static void AddUpdateHandler(Schema _schema, UpdateEventHandler<AssertionRow> handler)
        {
            _schema._table_Assertions.AddUpdateHandler(handler);
        }

        public static void AddDeleteHandler(Schema _schema, DeleteEventHandler<AssertionRow> handler)
        {
            _schema._table_Assertions.AddDeleteHandler(handler);
        }

        public static void Insert(WriteTransaction xact, AssertionRow row)
        {
            xact._zd._table_Assertions.Insert(xact.write_xact, row);
        }

        /// <summary>
        /// Update and Delete find the row through the cursor's RowId, so the cursor must be
        /// positioned on the row to change.
        /// </summary>
        public static void Update(WriteTransaction xact, ICursor<AssertionRow> cursor, AssertionRow row)
        {
            xact._zd._table_Assertions.Update(xact.write_xact, cursor.RowId, row);
        }

        public static void Delete(WriteTransaction xact, ICursor<AssertionRow> cursor)
        {
            xact._zd._table_Assertions.Delete(xact.write_xact, cursor.RowId);
        }

        /// <summary>
        /// The pending methods use the transaction only to reach the table and pass no transaction
        /// to it; ApplyPending is the call that hands over the write transaction.
        /// </summary>
        public static void InsertPending(WriteTransaction xact, AssertionRow row)
        {
            xact._zd._table_Assertions.InsertPending(row);
        }

        public static void UpdatePending(WriteTransaction xact, ICursor<AssertionRow> cursor, AssertionRow row)
        {
            xact._zd._table_Assertions.UpdatePending(cursor.RowId, row);
        }

        public static void DeletePending(WriteTransaction xact, ICursor<AssertionRow> cursor)
        {
            xact._zd._table_Assertions.DeletePending(cursor.RowId);
        }

        public static void ApplyPending(WriteTransaction xact)
        {
            xact._zd._table_Assertions.ApplyPending(xact.write_xact);
        }
    }
}
