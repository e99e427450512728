/*
 * Exposes a tag-type store as a two-table schema with remote operations. A Schema object owns the
 * TagTypes table, whose rows pair a type_ with a name_, and the TagHasType table, which links a
 * tag_ to a type_, together with their indexes, and is connected either as a client or as a
 * server. A client call such as assert_type_name writes an operation symbol, its arguments and
 * fresh invocation data into a stream, sends it through the client connection and reads back a
 * Boolean where the operation has one. On the server, _Server.Execute reads the same fields in the
 * same order, stores the invocation data on the schema and hands the call to the Server
 * implementation. Reads and writes go through ReadTransaction and WriteTransaction, and the static
 * TagTypes helpers turn those into table edits and index cursors.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Zaltario.UBase;
using UNET;
using UNET.Marshalling;
using UNET.TES;
using UNET.Services;

namespace Zaltario.UTagOperations.TagTypes {

    /// <summary>
    /// Server-side endpoint for one Schema. Execute is the override that maps each decoded
    /// operation symbol to an upcall on the Server implementation, and writes the reply.
    /// </summary>
    class _Server : UNET.TES.Server {
        /// <summary>
        /// Owning schema. Each request stores its invocation data here before the upcall, so the
        /// implementation can read it through the schema it is given.
        /// </summary>
        Schema _schema;
        /// <summary>
        /// Implementation object whose methods carry out each operation; Execute passes it the
        /// owning schema as the first argument.
        /// </summary>
        Server _server;
        internal _Server(Schema _zd, Server _zs, String service_name)
            : base(_zd._zd, (System.Net.IPEndPoint)MulticastAssignment.AssignMcast(service_name), service_name, "UTagOperations", "TagTypes", 0U, true) {
            _schema = _zd;
            _server = _zs;
        }
        /// <summary>
        /// Same as the constructor above, but also binds to the given cell; ConnectAsServer passes
        /// a service name that is already prefixed with the cell id.
        /// </summary>
        internal _Server(Schema _zd, Server _zs, String service_name, Zaltario.UCell.Cell cell)
            : base(_zd._zd, (System.Net.IPEndPoint)MulticastAssignment.AssignMcast(service_name), cell, service_name, "UTagOperations", "TagTypes", 0U, true) {
            _schema = _zd;
            _server = _zs;
        }
        /// <summary>
        /// Returns true when _op names one of the four operations and false otherwise. Each case
        /// reads its arguments from _source in exactly the order the client method of the same name
        /// wrote them, then reads the invocation data. It writes a result to _sink only for the two
        /// operations that return bool.
        /// </summary>
        public override bool Execute(Symbol _op, UBinaryReader _source, UBinaryWriter _sink) {
            // Matching is on the full qualified text, which must equal the Symbol string that the
            // client stubs in Schema build for the same operation.
            switch (_op.ToString()) {
                case "UTagOperations::TagTypes::assert_type_name": {
                        global::Zaltario.UTagOperations.TagType type;
                        global::TalreLio.Zaltario.UTagOperations.TagType marshaller_for_xaMmxigK = new global::TalreLio.Zaltario.UTagOperations.TagType();
                        global::Zaltario.UTagOperations.TagType prototype;
                        global::TalreLio.Zaltario.UTagOperations.TagType marshaller_for_IBjWLi0z = new global::TalreLio.Zaltario.UTagOperations.TagType();
                        string name;
                        global::TalreLio.System.String marshaller_for_nCUUWt5U = new global::TalreLio.System.String();

                        bool _rslt;
                        global::TalreLio.System.Boolean marshaller_for_rslt_drJuARo4 = new global::TalreLio.System.Boolean();


                        // The read order type, prototype, name mirrors the client's write order.
                        // type and prototype use marshallers of the same type, so swapping these
                        // two reads would still decode but would exchange the two values.
                        marshaller_for_xaMmxigK.Unmarshall(_source, out type);
                        marshaller_for_IBjWLi0z.Unmarshall(_source, out prototype);
                        marshaller_for_nCUUWt5U.Unmarshall(_source, out name);

                        // Invocation data follows the arguments in every request, so it can only
                        // be read after all arguments have been consumed.
                        UBase.InvocationData _invd;
                        global::TalreLio.Zaltario.UBase.InvocationData _marshaller_for__invd = new global::TalreLio.Zaltario.UBase.InvocationData();
                        _marshaller_for__invd.Unmarshall(_source, out _invd);
                        // The operation symbol is filled in from _op here; it is not part of the
                        // marshalled invocation data the client sent.
                        _invd.Operation = _op;
                        // Set on the shared schema before the upcall and never cleared afterwards,
                        // so the schema keeps the data of the last request handled until the next
                        // one replaces it.
                        _schema.InvocationData = _invd;

                        try
                        {
                            // The implementation receives the schema itself, which is how it
                            // reaches the invocation data and the tables while handling this call.
                            _rslt = _server.assert_type_name(_schema, type, prototype, name);
                        }
                        catch (Exception e)
                        {
                            // Any exception from the implementation is rethrown as an
                            // UpcallException with the original as its inner exception. Nothing is
                            // written to _sink in that case.
                            throw new UpcallException("Server upcall of assert_type_name failed", e);
                        }

                        // The Boolean is the whole reply payload; the client's assert_type_name
                        // reads exactly one Boolean back.
                        marshaller_for_rslt_drJuARo4.Marshall((BinaryWriter)_sink, ref _rslt);

                        return true;
                    }
                case "UTagOperations::TagTypes::delete_type": {
                        global::Zaltario.UTagOperations.TagType type;
                        global::TalreLio.Zaltario.UTagOperations.TagType marshaller_for_qp56kl3d = new global::TalreLio.Zaltario.UTagOperations.TagType();

                        bool _rslt;
                        global::TalreLio.System.Boolean marshaller_for_rslt_ZEGDvyu8 = new global::TalreLio.System.Boolean();


                        // delete_type carries a single TagType argument ahead of the invocation
                        // data.
                        marshaller_for_qp56kl3d.Unmarshall(_source, out type);

                        UBase.InvocationData _invd;
                        global::TalreLio.Zaltario.UBase.InvocationData _marshaller_for__invd = new global::TalreLio.Zaltario.UBase.InvocationData();
                        _marshaller_for__invd.Unmarshall(_source, out _invd);
                        _invd.Operation = _op;
                        _schema.InvocationData = _invd;

                        try
                        {
                            _rslt = _server.delete_type(_schema, type);
                        }
                        catch (Exception e)
                        {
                            throw new UpcallException("Server upcall of delete_type failed", e);
                        }

                        // The reply matches the client's delete_type, which reads one Boolean.
                        marshaller_for_rslt_ZEGDvyu8.Marshall((BinaryWriter)_sink, ref _rslt);

                        return true;
                    }
                case "UTagOperations::TagTypes::assert_tag_type": {
                        UInt64 tag;
                        global::TalreLio.System.UInt64 marshaller_for_5oD8LisB = new global::TalreLio.System.UInt64();
                        global::Zaltario.UTagOperations.TagType type;
                        global::TalreLio.Zaltario.UTagOperations.TagType marshaller_for_JamPFnj6 = new global::TalreLio.Zaltario.UTagOperations.TagType();


                        // Tag id first, then type, which is the order the client's assert_tag_type
                        // writes them.
                        marshaller_for_5oD8LisB.Unmarshall(_source, out tag);
                        marshaller_for_JamPFnj6.Unmarshall(_source, out type);

                        UBase.InvocationData _invd;
                        global::TalreLio.Zaltario.UBase.InvocationData _marshaller_for__invd = new global::TalreLio.Zaltario.UBase.InvocationData();
                        _marshaller_for__invd.Unmarshall(_source, out _invd);
                        _invd.Operation = _op;
                        _schema.InvocationData = _invd;

                        try
                        {
                            // There is no return value, so nothing follows in _sink after the
                            // upcall, and the client stub reads nothing from the reply either.
                            _server.assert_tag_type(_schema, tag, type);
                        }
                        catch (Exception e)
                        {
                            throw new UpcallException("Server upcall of assert_tag_type failed", e);
                        }


                        return true;
                    }
                case "UTagOperations::TagTypes::retract_tag_type": {
                        UInt64 tag;
                        global::TalreLio.System.UInt64 marshaller_for_CaZ8wBAX = new global::TalreLio.System.UInt64();


                        // Only the tag id is sent, so the implementation must work out the link to
                        // remove from the tag alone.
                        marshaller_for_CaZ8wBAX.Unmarshall(_source, out tag);

                        UBase.InvocationData _invd;
                        global::TalreLio.Zaltario.UBase.InvocationData _marshaller_for__invd = new global::TalreLio.Zaltario.UBase.InvocationData();
                        _marshaller_for__invd.Unmarshall(_source, out _invd);
                        _invd.Operation = _op;
                        _schema.InvocationData = _invd;

                        try
                        {
                            _server.retract_tag_type(_schema, tag);
                        }
                        catch (Exception e)
                        {
                            throw new UpcallException("Server upcall of retract_tag_type failed", e);
                        }


                        return true;
                    }
                default:
                    // Unknown operation symbols are reported as unhandled by returning false; no
                    // exception is thrown.
                    return false;
            }
        }

    }

    /// <summary>
    /// Central object shared by the transactions, the static table helpers and _Server. It holds
    /// the underlying database, the client or server connection with optional persistence, and
    /// typed handles to the two tables and their four indexes. The constructor only builds tables
    /// and indexes. ReadTransaction and the remote-call stubs check for a connection made by
    /// ConnectAsClient or ConnectAsServer.
    /// </summary>
    public class Schema : IConvertibleSchema, System.IDisposable {
        /// <summary>
        /// Underlying database in which the tables are created. It is also handed to transactions,
        /// conversion hooks, the persistence layer and the handler registrations.
        /// </summary>
        internal UNET.TES.Schema _zd;
        /// <summary>
        /// Client connection. It is null until ConnectAsClient runs and again after Disconnect; the
        /// remote-call stubs and AuthenticatedUser test it.
        /// </summary>
        internal UNET.TES.Client _zc;
        /// <summary>
        /// Persistence handle, created only by ConnectAsServer with persistent set. Disconnect does
        /// not release it.
        /// </summary>
        UNET.TES.Persistent _zp;
        /// <summary>
        /// Converters collected by AddConverter. They reach the persistence layer only when
        /// ConnectAsServer runs.
        /// </summary>
        List<Zaltario.UBase.SchemaConverter> _zl;
        /// <summary>
        /// Server endpoint, null unless ConnectAsServer has run. Dispatch calls into it without a
        /// null check.
        /// </summary>
        _Server _zs;
        /// <summary>
        /// Override flag read by ReadTransaction; when true, both the dataless check and the
        /// connection check are skipped.
        /// </summary>
        bool _rxpo = false;
        /// <summary>
        /// Invocation data of the last request handled by _Server. The client stubs never read it
        /// and build their own invocation data for each call.
        /// </summary>
        Zaltario.UBase.InvocationData _invd = null;
        /// <summary>
        /// TagTypes table of (type_, name_) rows. Its dictionary marshaller uses UInt64 keys.
        /// </summary>
        internal UNET.TES.Table<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> _table_TagTypes;
        /// <summary>
        /// Index on TagTypes.type_. It stays null on a dataless schema because it is only built
        /// when data is kept.
        /// </summary>
        internal UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_> _index_table_TagTypes_type_;
        /// <summary>
        /// Index on TagTypes.name_, likewise null on a dataless schema.
        /// </summary>
        internal UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_> _index_table_TagTypes_name_;
        /// <summary>
        /// TagHasType table, whose rows link a tag_ to a type_.
        /// </summary>
        internal UNET.TES.Table<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType> _table_TagHasType;
        /// <summary>
        /// Index on TagHasType.tag_, null on a dataless schema.
        /// </summary>
        internal UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_tag_> _index_table_TagHasType_tag_;
        /// <summary>
        /// Index on TagHasType.type_, null on a dataless schema. CreateSchemaContents uses it to
        /// tie TagTypes rows to the links that name their type.
        /// </summary>
        internal UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_> _index_table_TagHasType_type_;
        /// <summary>
        /// A dataless schema gets both tables but none of the four indexes. It returns null from
        /// WriteTransaction and refuses ReadTransaction unless the override flag is set.
        /// </summary>
        public Schema(bool dataless) {
            _zl = new List<Zaltario.UBase.SchemaConverter>();
            _zd = new UNET.TES.Schema(dataless);

            // Registers TagType as derived from UBase::Object and then calls Globalise. This runs
            // on every Schema construction, not once per process.
            Zaltario.UBase.Inheritance.Assert("UTagOperations::TagType", "UBase::Object");
            Zaltario.UBase.Inheritance.Globalise();

            // Create table for TagTypes
            _table_TagTypes = new UNET.TES.Table<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType>(_zd
                , new global::TalreLio.Zaltario.UTagOperations.TagTypes.TagTypes.RowType()
                , new Zaltario.UBase.DictionaryMarshaller<UInt64, global::TalreLio.System.UInt64, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::TalreLio.Zaltario.UTagOperations.TagTypes.TagTypes.RowType>()
                );

            // Index keys are projected from each row with marker 2, which lies numerically between
            // the markers 1 and 3 that the static cursor helpers use for their bounds.
            if (!dataless) {
                _index_table_TagTypes_type_ = new UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                    _table_TagTypes
                    , new UNET.TES.Projection<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                        (global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType _el0)
                        => new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_(_el0.type_, (ushort)2))
                    , new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_cmp_type_()
                    );
            }

            if (!dataless) {
                // Same pattern for name_. Keys are ordered by ___lop_cmp_name_, which compares
                // names ordinally.
                _index_table_TagTypes_name_ = new UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_>(
                    _table_TagTypes
                    , new UNET.TES.Projection<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_>(
                        (global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType _el0)
                        => new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_(_el0.name_, (ushort)2))
                    , new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_cmp_name_()
                    );
            }

            // Create table for TagHasType
            _table_TagHasType = new UNET.TES.Table<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType>(_zd
                , new global::TalreLio.Zaltario.UTagOperations.TagTypes.TagHasType.RowType()
                , new Zaltario.UBase.DictionaryMarshaller<UInt64, global::TalreLio.System.UInt64, global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::TalreLio.Zaltario.UTagOperations.TagTypes.TagHasType.RowType>()
                );

            // Index on TagHasType.tag_, built from the same marker-2 projection.
            if (!dataless) {
                _index_table_TagHasType_tag_ = new UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_tag_>(
                    _table_TagHasType
                    , new UNET.TES.Projection<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_tag_>(
                        (global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType _el0)
                        => new global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_tag_(_el0.tag_, (ushort)2))
                    , new global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_cmp_tag_()
                    );
            }

            if (!dataless) {
                // Index on TagHasType.type_, built from the same marker-2 projection.
                _index_table_TagHasType_type_ = new UNET.TES.Index<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_>(
                    _table_TagHasType
                    , new UNET.TES.Projection<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_>(
                        (global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType _el0)
                        => new global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_(_el0.type_, (ushort)2))
                    , new global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_cmp_type_()
                    );
            }



        }
        /// <summary>
        /// Setting this to true lets ReadTransaction be created on a dataless or unconnected
        /// schema. The default is false.
        /// </summary>
        public bool ReadTransactionPreconditionOverride
        {
            get
            {
                return _rxpo;
            }
            set
            {
                _rxpo = value;
            }
        }
        /**
         * The user that authenticated the client schema connection.
         */
        public ZeroedBinaryString AuthenticatedUser
        {
            get
            {
                // Null when there is no client connection, including on a schema connected only as
                // a server.
                if (_zc == null)
                    return null;
                return _zc.GetAuthenticatedUser();
            }
        }
        /**
         * The invocation data that is sent with each RPC
         */
        public Zaltario.UBase.InvocationData InvocationData
        {
            // Written by _Server.Execute before each upcall, so inside an implementation method it
            // describes the current request.
            get
            {
                return _invd;
            }
            set
            {
                _invd = value;
            }
        }
        /// <summary>
        /// Dispose only disconnects. The database, tables and persistence handle are left as they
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
        /// Disposes and clears the client and server connections in that order. A second call finds
        /// both null and does nothing.
        /// </summary>
        public void Disconnect() {
            if (_zc != null) {
                _zc.Dispose();
            }
            _zc = null;
            if (_zs != null) {
                _zs.Dispose();
            }
            _zs = null;
        }
        /**
         * \sa Zaltario::UBase::SchemaConversionHook
         */
        public Zaltario.UBase.SchemaConversionHook GetHook() {
            Zaltario.UBase.SchemaConversionHook hook = new Zaltario.UBase.SchemaConversionHook();
            // The hook is bound to the underlying database, not to this wrapper object.
            hook.Hook(_zd);
            return hook;
        }
        /**
         * Converters for backwards compatibility with earlier schema versions.
         */
        public void AddConverter(Zaltario.UBase.SchemaConverter converter) {
            // Must be called before ConnectAsServer with persistent set. Converters added
            // afterwards are never passed to the persistence layer.
            _zl.Add(converter);
        }
        /**
         * Create a ReadTransaction for queries. As a read transaction it can take
         * cursors on indexes but not access any Pending tables.
         * Commit() and Rollback() are not permitted on a ReadTransaction
         * You should Dispose() the transaction when finished.
         */
        public ReadTransaction ReadTransaction() {

            // The checks run in order: a dataless schema is rejected first, then one with neither
            // a server nor a client. The override flag disables both checks.
            if (!_rxpo && _zd.IsDataless()) {
                throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on dataless schema", "UTagOperations%TagTypes");
            }
            if (!_rxpo && _zs == null && _zc == null) {
                throw new Zaltario.UBase.ClientException("Attempt to create ReadTransaction on disconnected schema", "UTagOperations%TagTypes");
            }
            // Wraps a read transaction on the shared database and keeps this schema, so the cursor
            // helpers can reach its indexes through the transaction.
            return new ReadTransaction(new UNET.TES.ReadTransaction(_zd), this);

        }
        /**
         * Create a WriteTransaction for updates. As a WriteTransaction is a ReadTransaction
         * so it can also take cursors on indexes and access Pending data:
         * WriteTransaction has additional Commit() and Rollback() methods and
         * is the only type of transaction that can modify the database.
         * You should Commit() or Rollback() the transaction when finished.
         */
        public WriteTransaction WriteTransaction() {
            // Returns null on a dataless schema instead of throwing. Unlike ReadTransaction, it
            // does not check for a connection.
            WriteTransaction xact = null;
            if (!_zd.IsDataless()) {
                xact = new WriteTransaction(new UNET.TES.WriteTransaction(_zd), this);
            }
            return xact;
        }
        /**
         * Connect to schema database and create buffers etc.
         * for a client. Does not request synchronisation with a server.
         * See also ConnectAsServer.
         */
        public void ConnectAsClient() {
            ConnectAsClient(null);
        }
        /**
         * Connect to schema database and create buffers etc.
         * for a client and request synchronisation with a server
         * running in the specified cell.
         * See also ConnectAsServer.
         */
        public void ConnectAsClient(String cell_name) {
            // Example: cell_name "east" gives "east%UTagOperations%TagTypes", while null leaves
            // the bare "UTagOperations%TagTypes".
            String service_name = "UTagOperations%TagTypes";
            if (cell_name != null)
                service_name = cell_name + "%" + service_name;
            _zc = new UNET.TES.Client(_zd, service_name, true);
            // Both overloads reach this line, so Sync is called whether or not a cell name was
            // given.
            _zc.Sync();
        }
        /**
         * Connect to schema database and create buffers etc.
         * for a server. Optionsally request persistence behaviour (requires
         * ZaltarioPersistence to be used).
         * Ownership of service_impl not transferred.
         * It is the caller's responsibility to arrange that the Dispatch method is
         * called regularly.
         * See also ConnectAsClient.
         */
        public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version) {
            String service_name = "UTagOperations%TagTypes";
            // Persistence and constraints are set up by CreateSchemaContents before the server
            // endpoint is constructed.
            CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
            _zs = new _Server(this, service_impl, service_name);
        }

        public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Zaltario.UCell.Cell cell) {
            // Example: a cell whose Id prints as 7 gives "7%UTagOperations%TagTypes", the same
            // shape ConnectAsClient builds from a cell name.
            String service_name = cell.Id.ToString() + "%UTagOperations%TagTypes";
            CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
            _zs = new _Server(this, service_impl, service_name, cell);
        }

        /// <summary>
        /// Sets up optional persistence, then declares key and reference rules over the tables and
        /// indexes. The rule objects are not stored; each is only constructed with the tables,
        /// projections and indexes it covers.
        /// </summary>
        private void CreateSchemaContents(Server service_impl, bool persistent, String service_name, uint schema_major_version, uint schema_minor_version) {
            if (persistent) {
                // The schema version numbers go to the persistence layer, followed by every
                // converter registered so far, before Init opens it under service_name.
                _zp = new UNET.TES.Persistent(_zd, 300, schema_major_version, schema_minor_version);
                foreach (Zaltario.UBase.SchemaConverter converter in _zl) {
                    _zp.AddConverter(converter);
                }
                _zp.Init(service_name);
            }

            // The type_ and name_ indexes of TagTypes and the tag_ index of TagHasType are each
            // wrapped in IsKey. The type_ index of TagHasType is not wrapped, so no key rule is
            // declared on it.
            new UNET.TES.IsKey<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                _index_table_TagTypes_type_);
            new UNET.TES.IsKey<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_>(
                _index_table_TagTypes_name_);
            new UNET.TES.IsKey<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_tag_>(
                _index_table_TagHasType_tag_);
            // Ties each TagHasType row's type_, projected into a TagTypes type key with marker 2,
            // to the TagTypes type index.
            new UNET.TES.References<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                _table_TagHasType
                , new UNET.TES.Projection<global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                    (global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType _el0)
                    => new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_(_el0.type_, (ushort)2))
                , _index_table_TagTypes_type_
                );
            // The reverse direction: each TagTypes row's type_ is projected into a TagHasType type
            // key and tied to the TagHasType type index.
            new UNET.TES.IsReferenced<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_>(
                _table_TagTypes
                , new UNET.TES.Projection<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_>(
                    (global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType _el0)
                    => new global::Zaltario.UTagOperations.TagTypes.TagHasType.___lop_key_type_(_el0.type_, (ushort)2))
                , _index_table_TagHasType_type_
                );
        }
        /**
         * Process UTES Requests.
         *
         * A service should call Dispatch in a loop to ensure that UTES requests for that service are processed in timely fashion.
         */
        public void Dispatch(int timeout) {
            // Requires ConnectAsServer first. If _zs is still null, this call throws
            // NullReferenceException.
            _zs.Serve(timeout);
        }
        /**
         * Register a new method to get called when a Commit occurs.
         * The signature of the method is defined by the Zaltario.UBase.CommitEventHandler type.
         */
        public void AddCommitHandler(Zaltario.UBase.CommitEventHandler handler) {
            // Handlers are registered on the underlying database, not on either table.
            _zd.AddUserCommitHandler(handler);
        }
        /**
         * Register a new method to get called when the schema is established.
         * The signature of the method is defined by the Zaltario.UBase.EstablishEventHandler type.
         */
        public void AddEstablishHandler(Zaltario.UBase.EstablishEventHandler handler) {
            _zd.AddUserEstablishHandler(handler);
        }
        /**
         * Register a new method to get called when an event occurs causing the database
         * to become invalid -- indicated by a disconnect from the client.
         * The signature of the  method is defined by the Zaltario.UBase.InvalidEventHandler type.
         */
        public void AddInvalidHandler(Zaltario.UBase.InvalidEventHandler handler) {
            _zd.AddUserInvalidHandler(handler);
        }
        /// <summary>
        /// Client stub. The request is the operation symbol, then type, prototype and name, then
        /// fresh invocation data, which is the order _Server.Execute reads them in. The reply is
        /// one Boolean.
        /// </summary>
        public bool assert_type_name(global::Zaltario.UTagOperations.TagType type, global::Zaltario.UTagOperations.TagType prototype, System.String name) {
            if (_zc == null) {
                throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure assert_type_name on disconnected client schema", "UTagOperations%TagTypes");
            }

            global::TalreLio.Zaltario.UTagOperations.TagType type_marshaller_kkNjU4re = new global::TalreLio.Zaltario.UTagOperations.TagType();

            global::TalreLio.Zaltario.UTagOperations.TagType prototype_marshaller_9gCacXan = new global::TalreLio.Zaltario.UTagOperations.TagType();

            global::TalreLio.System.String name_marshaller_Jvjp4Jsk = new global::TalreLio.System.String();



            global::TalreLio.System.Boolean marshaller_for_rslt_dqgj4743 = new global::TalreLio.System.Boolean();

            // The whole request is built in memory before anything is sent.
            MemoryStream _source = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_source);
            BinaryReader _results;

            {
                global::TalreLio.Zaltario.UBase.Symbol _marshaller_for__op = new global::TalreLio.Zaltario.UBase.Symbol();
                _marshaller_for__op.Marshall(_sink, new UBase.Symbol("UTagOperations::TagTypes::assert_type_name"));
                type_marshaller_kkNjU4re.Marshall(_sink, ref type);
                prototype_marshaller_9gCacXan.Marshall(_sink, ref prototype);
                name_marshaller_Jvjp4Jsk.Marshall(_sink, ref name);

                global::TalreLio.Zaltario.UBase.InvocationData _invdMarshaller = new global::TalreLio.Zaltario.UBase.InvocationData();
                // Invocation data is created for each call from the client connection; the
                // InvocationData property is not used.
                _invdMarshaller.Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));

                global::System.IO.Stream __s = _zc.Invoke(_source, false);
                // A null reply stream is reported as a ClientException, so the stub never returns
                // a result it did not read.
                if (__s == null) {
                    throw new Zaltario.UBase.ClientException("Remote invocation of assert_type_name failed", "UTagOperations%TagTypes");
                }
                _results = new UBinaryReader(__s);
            }



            {
                bool __rslt;

                // Only one value is read from the reply; anything after it in the stream is
                // ignored.
                marshaller_for_rslt_dqgj4743.Unmarshall(_results, out __rslt);
                return __rslt;
            }
        }

        /// <summary>
        /// Same request layout as assert_type_name, with the single type argument.
        /// </summary>
        public bool delete_type(global::Zaltario.UTagOperations.TagType type) {
            if (_zc == null) {
                throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure delete_type on disconnected client schema", "UTagOperations%TagTypes");
            }

            global::TalreLio.Zaltario.UTagOperations.TagType type_marshaller_YRXKJ8ai = new global::TalreLio.Zaltario.UTagOperations.TagType();




            global::TalreLio.System.Boolean marshaller_for_rslt_Fdva3BiG = new global::TalreLio.System.Boolean();

            MemoryStream _source = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_source);
            BinaryReader _results;

            {
                global::TalreLio.Zaltario.UBase.Symbol _marshaller_for__op = new global::TalreLio.Zaltario.UBase.Symbol();
                _marshaller_for__op.Marshall(_sink, new UBase.Symbol("UTagOperations::TagTypes::delete_type"));
                type_marshaller_YRXKJ8ai.Marshall(_sink, ref type);

                global::TalreLio.Zaltario.UBase.InvocationData _invdMarshaller = new global::TalreLio.Zaltario.UBase.InvocationData();
                _invdMarshaller.Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));

                global::System.IO.Stream __s = _zc.Invoke(_source, false);
                if (__s == null) {
                    throw new Zaltario.UBase.ClientException("Remote invocation of delete_type failed", "UTagOperations%TagTypes");
                }
                _results = new UBinaryReader(__s);
            }



            {
                bool __rslt;

                marshaller_for_rslt_Fdva3BiG.Unmarshall(_results, out __rslt);
                return __rslt;
            }
        }

        /// <summary>
        /// The reply stream is checked for null and wrapped, but nothing is read from it, because
        /// the operation returns no value.
        /// </summary>
        public void assert_tag_type(System.UInt64 tag, global::Zaltario.UTagOperations.TagType type) {
            if (_zc == null) {
                throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure assert_tag_type on disconnected client schema", "UTagOperations%TagTypes");
            }

            global::TalreLio.System.UInt64 tag_marshaller_NDBf9uwX = new global::TalreLio.System.UInt64();

            global::TalreLio.Zaltario.UTagOperations.TagType type_marshaller_CHvQX0aw = new global::TalreLio.Zaltario.UTagOperations.TagType();




            MemoryStream _source = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_source);
            BinaryReader _results;

            {
                global::TalreLio.Zaltario.UBase.Symbol _marshaller_for__op = new global::TalreLio.Zaltario.UBase.Symbol();
                _marshaller_for__op.Marshall(_sink, new UBase.Symbol("UTagOperations::TagTypes::assert_tag_type"));
                tag_marshaller_NDBf9uwX.Marshall(_sink, ref tag);
                type_marshaller_CHvQX0aw.Marshall(_sink, ref type);

                global::TalreLio.Zaltario.UBase.InvocationData _invdMarshaller = new global::TalreLio.Zaltario.UBase.InvocationData();
                _invdMarshaller.Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));

                global::System.IO.Stream __s = _zc.Invoke(_source, false);
                if (__s == null) {
                    throw new Zaltario.UBase.ClientException("Remote invocation of assert_tag_type failed", "UTagOperations%TagTypes");
                }
                _results = new UBinaryReader(__s);
            }
        }

        /// <summary>
        /// Same layout again, with the tag id as the only argument and no reply value.
        /// </summary>
        public void retract_tag_type(System.UInt64 tag) {
            if (_zc == null) {
                throw new Zaltario.UBase.ClientException("Attempt to invoke remote procedure retract_tag_type on disconnected client schema", "UTagOperations%TagTypes");
            }

            global::TalreLio.System.UInt64 tag_marshaller_2qq6RZUj = new global::TalreLio.System.UInt64();


            MemoryStream _source = new MemoryStream();
            BinaryWriter _sink = new UBinaryWriter(_source);
            BinaryReader _results;

            {
                global::TalreLio.Zaltario.UBase.Symbol _marshaller_for__op = new global::TalreLio.Zaltario.UBase.Symbol();
                _marshaller_for__op.Marshall(_sink, new UBase.Symbol("UTagOperations::TagTypes::retract_tag_type"));
                tag_marshaller_2qq6RZUj.Marshall(_sink, ref tag);

                global::TalreLio.Zaltario.UBase.InvocationData _invdMarshaller = new global::TalreLio.Zaltario.UBase.InvocationData();
                _invdMarshaller.Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));

                global::System.IO.Stream __s = _zc.Invoke(_source, false);
                if (__s == null) {
                    throw new Zaltario.UBase.ClientException("Remote invocation of retract_tag_type failed", "UTagOperations%TagTypes");
                }
                _results = new UBinaryReader(__s);
            }
        }

    }

    /// <summary>
    /// Pairs a database transaction with its schema. The cursor helpers use only _zd from it.
    /// </summary>
    public class ReadTransaction : System.IDisposable {
        internal Schema _zd;
        /// <summary>
        /// Null for a WriteTransaction, which passes null to this constructor.
        /// </summary>
        internal UNET.TES.ReadTransaction read_xact;
        internal ReadTransaction(UNET.TES.ReadTransaction read_xact, Schema _zd) {
            this.read_xact = read_xact;
            this._zd = _zd;
        }
        /// <summary>
        /// Virtual so that WriteTransaction can dispose its own handle instead of the null read
        /// handle.
        /// </summary>
        public virtual void Dispose() {
            read_xact.Dispose();
        }
    }
    /// <summary>
    /// Can be passed wherever a ReadTransaction is expected, because the cursor helpers read only
    /// the schema field.
    /// </summary>
    public class WriteTransaction : ReadTransaction {
        internal UNET.TES.WriteTransaction write_xact;
        internal WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _zd)
            : base(null, _zd) {
            this.write_xact = write_xact;
        }
        /// <summary>
        /// Disposes only write_xact; the inherited read_xact is null here.
        /// </summary>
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
    /// Static helpers for the TagTypes table. Each method reaches the table or index through the
    /// schema held by its transaction or schema argument.
    /// </summary>
    public class TagTypes {

        internal TagTypes() { } // no instances
        /// <summary>
        /// Handlers attach to this schema's TagTypes table, so each Schema instance keeps its own
        /// handler set.
        /// </summary>
        public static void AddInsertHandler(Schema _schema, Zaltario.UBase.InsertEventHandler<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> handler) {
            _schema._table_TagTypes.AddInsertHandler(handler);
        }
        public static void AddUpdateHandler(Schema _schema, Zaltario.UBase.UpdateEventHandler<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> handler) {
            _schema._table_TagTypes.AddUpdateHandler(handler);
        }
        public static void AddDeleteHandler(Schema _schema, Zaltario.UBase.DeleteEventHandler<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> handler) {
            _schema._table_TagTypes.AddDeleteHandler(handler);
        }
        /// <summary>
        /// Insert, Update and Delete act on the table within write_xact. Update and Delete target
        /// the row the cursor currently points at, through its RowId.
        /// </summary>
        public static void Insert(WriteTransaction xact, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType row) {
            xact._zd._table_TagTypes.Insert(xact.write_xact, row);
        }
        public static void Update(WriteTransaction xact, ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> cursor, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType row) {
            xact._zd._table_TagTypes.Update(xact.write_xact, cursor.RowId, row);
        }
        public static void Delete(WriteTransaction xact, ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> cursor) {
            xact._zd._table_TagTypes.Delete(xact.write_xact, cursor.RowId);
        }
        /// <summary>
        /// The pending variants use the transaction only to find the schema and stage the change on
        /// the table without write_xact. ApplyPending later applies the staged changes within a
        /// transaction.
        /// </summary>
        public static void InsertPending(WriteTransaction xact, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType row) {
            xact._zd._table_TagTypes.InsertPending(row);
        }
        public static void UpdatePending(WriteTransaction xact, ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> cursor, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType row) {
            xact._zd._table_TagTypes.UpdatePending(cursor.RowId, row);
        }
        public static void DeletePending(WriteTransaction xact, ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> cursor) {
            xact._zd._table_TagTypes.DeletePending(cursor.RowId);
        }
        public static void ApplyPending(WriteTransaction xact) {
            xact._zd._table_TagTypes.ApplyPending(xact.write_xact);
        }
        /// <summary>
        /// Cursor over the whole type_ index. Both bounds are keys without a value, built with
        /// markers 1 and 3 around row keys built with marker 2.
        /// </summary>
        public static ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> type_(ReadTransaction _xact) {
            return new UNET.TES.Cursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                _xact._zd._index_table_TagTypes_type_, _xact._zd._table_TagTypes,
                new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_((ushort)1), new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_((ushort)3)
            );
        }
        /// <summary>
        /// Same index, but both bounds carry type_, which narrows the cursor to rows with that
        /// type.
        /// </summary>
        public static ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> type_(ReadTransaction _xact, global::Zaltario.UTagOperations.TagType type_) {
            return new UNET.TES.Cursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_>(
                _xact._zd._index_table_TagTypes_type_, _xact._zd._table_TagTypes,
                new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_(type_, (ushort)1), new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_(type_, (ushort)3)
            );
        }
        /// <summary>
        /// Cursor over the whole name_ index, with value-less bounds using markers 1 and 3.
        /// </summary>
        public static ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> name_(ReadTransaction _xact) {
            return new UNET.TES.Cursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_>(
                _xact._zd._index_table_TagTypes_name_, _xact._zd._table_TagTypes,
                new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_((ushort)1), new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_((ushort)3)
            );
        }
        /// <summary>
        /// Bounds carrying name_ narrow the cursor to rows with exactly that name under ordinal
        /// comparison.
        /// </summary>
        public static ICursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> name_(ReadTransaction _xact, System.String name_) {
            return new UNET.TES.Cursor<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_>(
                _xact._zd._index_table_TagTypes_name_, _xact._zd._table_TagTypes,
                new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_(name_, (ushort)1), new global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_(name_, (ushort)3)
            );
        }

        /** Represents a single row in the TagTypes table.
        */
        public struct RowType : System.IComparable<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType>, System.IEquatable<global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType> {
            /// <summary>
            /// Ordering and equality both come from CompareTo, which compares type_ first and then
            /// name_ ordinally.
            /// </summary>
            public global::Zaltario.UTagOperations.TagType type_;
            public System.String name_;

            /// <summary>
            /// All four operators defer to CompareTo, so two rows are equal exactly when both
            /// fields compare equal.
            /// </summary>
            public static bool operator ==(global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType x, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType y) { return x.CompareTo(y) == 0; }
            public static bool operator !=(global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType x, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType y) { return x.CompareTo(y) != 0; }
            public static bool operator <(global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType x, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType y) { return x.CompareTo(y) < 0; }
            public static bool operator >(global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType x, global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType y) { return x.CompareTo(y) > 0; }

            public RowType(

                global::Zaltario.UTagOperations.TagType type_

                , System.String name_

            ) {
                this.type_ = type_;

                this.name_ = name_;

            }
            /// <summary>
            /// Null, or a boxed value of another type, gives false. The InvalidCastException from
            /// the failed unbox is caught instead of testing the type first.
            /// </summary>
            public override bool Equals(object obj) {
                if (obj == null) {
                    return false;
                }
                try {
                    global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType row = (global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType)obj;
                    return this.Equals(row);
                } catch (System.InvalidCastException) {
                    return false;
                }
            }

            /// <summary>
            /// Product of the two field hashes. name_ must be non-null, because GetHashCode is
            /// called on it directly.
            /// </summary>
            public override int GetHashCode() {
                return 1
                    * (type_.GetHashCode())
                    * (name_.GetHashCode());
            }

            /// <summary>
            /// Returns only -1, 0 or 1. Example: two rows with the same type_ and names "b" and "a"
            /// pass the first test, differ on name_, and the ordinal comparison of "b" with "a" is
            /// positive, so the result is 1.
            /// </summary>
            public int CompareTo(global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType other) {
                // Relies on TagType's own != and < operators for the type part.
                if (type_ != other.type_) {
                    if (type_ < other.type_) {
                        return -1;
                    } else {
                        return 1;
                    }
                }

                // String != compares values, so the ordinal comparison runs only when the text
                // differs. Ordinal order puts "Z" before "a".
                if (name_ != other.name_) {

                    if (String.Compare(name_, other.name_, StringComparison.Ordinal) < 0) {
                        return -1;
                    } else {
                        return 1;
                    }
                }
                return 0;
            }

            public bool Equals(global::Zaltario.UTagOperations.TagTypes.TagTypes.RowType other) {
                return CompareTo(other) == 0;
            }
        }

        /// <summary>
        /// Index key for type_: the value plus an IndexPrefix. The single-argument constructor
        /// builds a value-less bound, and the two-argument one builds a key carrying type_.
        /// </summary>
        internal struct ___lop_key_type_ {
            internal UNET.TES.IndexPrefix __prefix;

            internal global::Zaltario.UTagOperations.TagType type_;

            internal ___lop_key_type_(ushort _prefix) {
                // type_ is left at its default, because this key serves only as a bound.
                this.type_ = default(global::Zaltario.UTagOperations.TagType);
                // The first IndexPrefix argument is 0 here and 1 in the valued constructor; the
                // second is the caller's marker.
                this.__prefix = new UNET.TES.IndexPrefix((ushort)0, _prefix);
            }

            internal ___lop_key_type_(global::Zaltario.UTagOperations.TagType type_, ushort _prefix) {
                this.type_ = type_;
                this.__prefix = new UNET.TES.IndexPrefix((ushort)1, _prefix);
            }
        }

        /// <summary>
        /// Orders keys by prefix field 0, then by type_ only when field 0 equals 2, then by prefix
        /// field 1. Keys whose field 0 matches but is not 2 compare equal without looking at type_.
        /// </summary>
        internal struct ___lop_cmp_type_ : System.Collections.Generic.IComparer<global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_> {
            public int Compare(global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_ one, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_type_ other) {
                int t;

                // Differences are returned as they are, so callers may rely only on the sign.
                t = (one.__prefix.Field((ushort)0)) - (other.__prefix.Field((ushort)0));
                if (t != 0) {
                    return t;
                }
                if (one.__prefix.Field((ushort)0) != 2) {
                    return 0;
                }

                // The value part falls back on TagType.CompareTo.
                t = one.type_.CompareTo(other.type_);
                if (t != 0) {
                    return t;
                }

                t = (one.__prefix.Field((ushort)1)) - (other.__prefix.Field((ushort)1));
                if (t != 0) {
                    return t;
                }

                return 0;
            }
        }

        /// <summary>
        /// Index key for name_, built the same way as ___lop_key_type_ but holding a string.
        /// </summary>
        internal struct ___lop_key_name_ {
            internal UNET.TES.IndexPrefix __prefix;

            internal System.String name_;

            internal ___lop_key_name_(ushort _prefix) {
                // Gives name_ an empty string rather than leaving it null.
                this.name_ = new System.String('0', 0);
                this.__prefix = new UNET.TES.IndexPrefix((ushort)0, _prefix);
            }

            internal ___lop_key_name_(System.String name_, ushort _prefix) {
                this.name_ = name_;
                this.__prefix = new UNET.TES.IndexPrefix((ushort)1, _prefix);
            }
        }

        /// <summary>
        /// Same shape as ___lop_cmp_type_, with an ordinal string comparison for the value part.
        /// </summary>
        internal struct ___lop_cmp_name_ : System.Collections.Generic.IComparer<global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_> {
            public int Compare(global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_ one, global::Zaltario.UTagOperations.TagTypes.TagTypes.___lop_key_name_ other) {
                int t;

                t = (one.__prefix.Field((ushort)0)) - (other.__prefix.Field((ushort)0));
                if (t != 0) {
                    return t;
                }
                if (one.__prefix.Field((ushort)0) != 2) {
                    return 0;
                }

                // Ordinal, as in RowType.CompareTo, so index order and row order agree on names.
                t = String.Compare(one.name_, other.name_, StringComparison.Ordinal);
                if (t != 0) {
                    return t;
                }

                t = (one.__prefix.Field((ushort)1)) - (other.__prefix.Field((ushort)1));
                if (t != 0) {
                    return t;
                }

                return 0;
            }
        }
    }
}
