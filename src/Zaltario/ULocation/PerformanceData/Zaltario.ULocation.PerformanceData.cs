using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using Zaltario.UBase;
using TalreLio.Zaltario.ULocation.PerformanceData;
using UNET.Services;
using UNET.Marshalling;
using UNET.TES;
namespace Zaltario.ULocation.PerformanceData
{
	/// <summary>
	///This schema is fundamental Zaltario infrastructure schema used by
	///many applications and ultimately by the Zaltario platform itself.
	///It should so not normally be necessary to modify this schema.
	///
	///This schema contains basic performance data reported by
	///Zaltario schemas, such as how long events are being delayed
	///before being applied.
	/// </summary>
	public class Schema : IConvertibleSchema, IDisposable
	{
		#pragma warning disable 162
		#pragma warning disable 219
		#pragma warning disable 1591
		#pragma warning disable 414
		internal UNET.TES.Schema _zd;
		internal UNET.TES.Client _zc;
		private UNET.TES.Persistent _zp;
		private List<SchemaConverter> _zl;
		private _Server _zs;
		
		bool _rxpo;
		public bool ReadTransactionPreconditionOverride
		{
			get { return _rxpo; }
			set { _rxpo = value; }
		}

		public UBase.ZeroedBinaryString AuthenticatedUser
		{
			get {
				// A server-only or disconnected schema has no client, so it reports null here
				// rather than throwing.
				if (_zc == null) return null;
				return _zc.GetAuthenticatedUser();
			}
		}
		
		private InvocationData _invd;
		public InvocationData InvocationData
		{
			get { return _invd; }
			set { _invd = value; }
		}

		public Schema(bool dataless) { 
			_zl = new List<SchemaConverter>();
			_zd = new UNET.TES.Schema(dataless);
			// All inheritance assertions are made before Globalise. Any relation asserted after
			// that call is not covered by it.
			UBase.Inheritance.Assert("ULocation::Cell", "UBase::Object");
			UBase.Inheritance.Assert("ULocation::Cell", "UCell::Cell");
			UBase.Inheritance.Assert("ULocation::FallbackObject", "UBase::Object");
			UBase.Inheritance.Globalise();
			// Rows are marshalled through a dictionary keyed by a ulong row id. Update and Delete
			// locate rows by cursor.RowId for this reason.
			_table_Performance = new Table<Performance.RowType>(_zd, new TalreLio.Zaltario.ULocation.PerformanceData.Performance.RowType(), new DictionaryMarshaller<ulong,TalreLio.System.UInt64,Performance.RowType,TalreLio.Zaltario.ULocation.PerformanceData.Performance.RowType>());
			// The cell_ index exists only on a schema with data. CreateSchemaContents and both
			// cell_ cursors read it, so serving or querying a dataless schema would find it null.
			if (!dataless) {
				_index_table_Performance_cell_ = new Index<Performance.RowType, Performance.___lop_key_cell_>
					(_table_Performance,
					_x => new Performance.___lop_key_cell_(_x.cell_,2)
					, new Performance.___lop_cmp_cell_());
			}
		}
		
		/// <summary>
		/// Disposal only disconnects. SuppressFinalize is called because the class has no finalizer
		/// work left to do.
		/// </summary>
		public void Dispose() { DisposeManaged(); GC.SuppressFinalize(this); }
		protected virtual void DisposeManaged() { Disconnect(); }

		/// <summary>
		/// Each reference is cleared after disposal, so calling Disconnect more than once is
		/// harmless.
		/// </summary>
		public void Disconnect() {
			if (_zc != null) _zc.Dispose();
			_zc = null;
			if (_zs != null) _zs.Dispose();
			_zs = null;
		}

		public SchemaConversionHook GetHook() {
			Zaltario.UBase.SchemaConversionHook hook = new Zaltario.UBase.SchemaConversionHook();
			hook.Hook(_zd);
			return hook;
		}
		
		public void AddConverter(SchemaConverter converter) {
			_zl.Add(converter);
		}

		public ReadTransaction ReadTransaction()
		{
			// ReadTransactionPreconditionOverride skips both checks, so with it set a read
			// transaction can be created on a dataless or disconnected schema.
			if(!ReadTransactionPreconditionOverride && _zd.IsDataless()) throw new ClientException("Attempt to create ReadTransaction on dataless schema", "ULocation%PerformanceData");
			// A schema counts as connected once either ConnectAsClient or ConnectAsServer has run;
			// Disconnect clears both references, so reads are refused again afterwards.
			if(!ReadTransactionPreconditionOverride&& _zs==null && _zc==null) throw new ClientException("Attempt to create ReadTransaction on disconnected schema", "ULocation%PerformanceData");
			return new ReadTransaction(new UNET.TES.ReadTransaction(_zd), this);
		}

		public WriteTransaction WriteTransaction()
		{
			WriteTransaction xact = null;
			if(!_zd.IsDataless()) xact = new WriteTransaction(new UNET.TES.WriteTransaction(_zd), this);
			return xact;
		}

		public void ConnectAsClient()
		{
			ConnectAsClient(null);
		}
		public void ConnectAsClient(string cell_name)
		{
			string service_name = "ULocation%PerformanceData";
			// A named cell prefixes the service name. For example, cell "north" gives
			// "north%ULocation%PerformanceData", and null gives just "ULocation%PerformanceData".
			if (cell_name!=null) service_name = cell_name+"%"+service_name;
			_zc = new UNET.TES.Client(_zd, service_name, true);
			// Sync runs before the call returns, so the client schema is populated before the
			// first transaction is made.
			_zc.Sync();
		}

		public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
		{
			string service_name = "ULocation%PerformanceData";
			CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
			_zs = new _Server(this, service_impl, service_name);
		}

		public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version,
			Zaltario.UCell.Cell cell)
		{
			// The cell's Id forms the prefix here, so a cell-scoped server and a client using the
			// same cell name end up with matching service names.
			string service_name = cell.Id.ToString()+"%ULocation%PerformanceData";
			CreateSchemaContents(service_impl, persistent, service_name, schema_major_version, schema_minor_version);
			_zs = new _Server(this, service_impl, service_name, cell);
		}

		private void CreateSchemaContents(Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version)
		{
			if(persistent)
			{
				// Converters are copied into the persistent store only at this point. AddConverter
				// must therefore be called before ConnectAsServer for the converters to take
				// effect.
				_zp = new UNET.TES.Persistent(_zd, 300, schema_major_version, schema_minor_version);
				foreach(SchemaConverter converter in _zl)
					_zp.AddConverter(converter);
				_zp.Init(service_name);
			}
			// This declares the cell_ index as a key for the table. It matches the row type's
			// documented rule that cell_ alone is the key, and it is why Update may not change
			// cell_.
			new UNET.TES.IsKey<Performance.RowType, Performance.___lop_key_cell_>(_index_table_Performance_cell_);
		}

		public void Dispatch(int timeout)
		{
			// This requires a prior ConnectAsServer. Before that call, or after Disconnect, _zs is
			// null.
			_zs.Serve(timeout);
		}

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

		internal Table<Performance.RowType> _table_Performance;
		internal Index<Performance.RowType, Performance.___lop_key_cell_> _index_table_Performance_cell_;

		public void set_performance(Performance.RowType data)
		{
			// Only a client connection can invoke. A schema connected only as a server has a null
			// _zc and throws here.
			if (_zc==null) throw new UBase.ClientException("Attempt to invoke remote procedure set_performance on disconnected client schema", "ULocation%PerformanceData");
				TalreLio.Zaltario.ULocation.PerformanceData.Performance.RowType _data;
				MemoryStream _source = new MemoryStream();
				BinaryWriter _sink = new UBinaryWriter(_source);
				TalreLio.Zaltario.UBase.Symbol _op;
				// The request is written in a fixed order: operation symbol, then the row, then
				// invocation data. The receiving Execute reads its arguments in the same order, so
				// the two sides must change together.
				_op.Marshall(_sink, new Symbol("ULocation::PerformanceData::set_performance"));
				_data.Marshall(_sink, ref data);
				TalreLio.Zaltario.UBase.InvocationData _invoc;
				// Invocation data is built from the client connection, so each call carries that
				// connection's details.
				_invoc.Marshall(_sink, InvocationDataFactory.CreateInvocationData(_zc));
				_zc.Invoke(_source, true);
		}
		#pragma warning restore 1591
		#pragma warning restore 414
		#pragma warning restore 219
		#pragma warning restore 162
	} // Schema
	/// <summary>
	///A read transaction object allowing read access to the 
	///Zaltario performance data.
	///Multiple ReadTransaction objects may exist simultaneously.
	/// </summary>
	public class ReadTransaction : IDisposable
	{
		internal Schema _zd;
		internal UNET.TES.ReadTransaction read_xact;
		#pragma warning disable 162
		#pragma warning disable 219
		#pragma warning disable 1591
		#pragma warning disable 414
		internal ReadTransaction(UNET.TES.ReadTransaction read_xact, Schema _zd) { this.read_xact = read_xact; this._zd=_zd; }
		public virtual void Dispose() { read_xact.Dispose(); }
		#pragma warning restore 1591
		#pragma warning restore 414
		#pragma warning restore 219
		#pragma warning restore 162
	}
	/// <summary>
	///A write transaction object that may be used to modify
	///the Zaltario performance data.
	///Write transactions are serialized - only one may exist
	///at any one time. No other transactions may exist
	///when a write transaction is created.
	/// </summary>
	public class WriteTransaction : ReadTransaction
	{
		internal UNET.TES.WriteTransaction write_xact;
		#pragma warning disable 162
		#pragma warning disable 219
		#pragma warning disable 1591
		#pragma warning disable 414
		/// <summary>
		/// The base is given no read transaction. All work goes through write_xact, which Dispose,
		/// Commit and Rollback use.
		/// </summary>
		internal WriteTransaction(UNET.TES.WriteTransaction write_xact, Schema _zd) : base(null, _zd) { this.write_xact = write_xact; }
		public override void Dispose() { write_xact.Dispose(); }
		#pragma warning restore 1591
		#pragma warning restore 414
		#pragma warning restore 219
		#pragma warning restore 162
		/// <summary>
		///Commit a write transaction. Any updates to the underlying
		///database will be become visible to subsequently
		///created transactions.
		/// </summary>
		public void Commit() { write_xact.Commit(); }

		/// <summary>
		///Discards any updates carried out within the transaction, restoring the
		///database to the state it was before the start of the transaction.
		/// </summary>
		public void Rollback() { write_xact.Rollback(); }
	}
	public class Performance
	{
		#pragma warning disable 162
		#pragma warning disable 219
		#pragma warning disable 1591
		#pragma warning disable 414
		internal Performance() { }
		/// <summary>
		/// Handlers attach to the table of the given schema instance only. Other Schema objects are
		/// unaffected.
		/// </summary>
		public static void AddInsertHandler(Schema _schema, InsertEventHandler<RowType> handler) { _schema._table_Performance.AddInsertHandler(handler); }
		public static void AddUpdateHandler(Schema _schema, UpdateEventHandler<RowType> handler) { _schema._table_Performance.AddUpdateHandler(handler); }
		public static void AddDeleteHandler(Schema _schema, DeleteEventHandler<RowType> handler) { _schema._table_Performance.AddDeleteHandler(handler); }
		#pragma warning restore 1591
		#pragma warning restore 414
		#pragma warning restore 219
		#pragma warning restore 162
		/// <summary>
		///This row type is used to contain information of varying degrees of persistence
		///about ULocation cells. Cells must be able to report information which is (for example)
		///temporally scoped.
		///
		///This row type is required to have a key over just the cell_ field.
		/// </summary>
		public struct RowType : IComparable<RowType>, IEquatable<RowType>
		{
			/// <summary>
			/// This field is the key field. An update must keep it unchanged.
			/// </summary>
			public Cell cell_;
			public TimeSpan mean_event_latency_; // average delay from event occurrence to event processing time
			public TimeSpan max_event_latency_; // maximum delay from event occurrence to event processing time
			public double transaction_rate_; // transactions per second
			public double transaction_bandwidth_; // kilobytes written to the database per second
			public int number_of_objects_; // number of object rows
			public int trylock_successes_; // number of successful attempts to acquire database locks
			/// <summary>
			/// Equality means CompareTo returns 0, which compares every field. Two rows for the
			/// same cell with different figures are unequal.
			/// </summary>
			public static bool operator==(RowType x, RowType y) { return x.CompareTo(y)==0; }
			public static bool operator!=(RowType x, RowType y) { return x.CompareTo(y)!=0; }
			public static bool operator<(RowType x, RowType y) { return x.CompareTo(y)<0; }
			public static bool operator>(RowType x, RowType y) { return x.CompareTo(y)>0; }

			public RowType(Cell cell_, TimeSpan mean_event_latency_, TimeSpan max_event_latency_, double transaction_rate_, double transaction_bandwidth_, int number_of_objects_, int trylock_successes_)
			{ this.cell_ = cell_; this.mean_event_latency_ = mean_event_latency_; this.max_event_latency_ = max_event_latency_; this.transaction_rate_ = transaction_rate_; this.transaction_bandwidth_ = transaction_bandwidth_; this.number_of_objects_ = number_of_objects_; this.trylock_successes_ = trylock_successes_; }


			/// <summary>
			/// Equality comparison helper, primarily for C# key support.
			/// </summary>
			/// <param name="obj">The object to compare to.</param>
			/// <returns>True if the objects are equal, false if not.</returns>
			public override bool Equals(Object obj)
			{
				if (obj==null) return false;
				try {
					// Any object that is not a RowType, including a boxed value of another type,
					// makes the cast fail and returns false.
					RowType other = (RowType)obj;
					return Equals(other);
				} catch (System.InvalidCastException) {
					return false;
				}
			}

			/// <summary>
			/// Hashcode generation helper, primarily for C# key support.
			/// </summary>
			/// <returns>An integer hash code.</returns>
			public override int GetHashCode()
			{
				// The hash is a product of the field hashes, so equal rows, which have equal
				// fields, always produce the same hash.
				return 1
					*cell_.GetHashCode()
					*mean_event_latency_.GetHashCode()
					*max_event_latency_.GetHashCode()
					*transaction_rate_.GetHashCode()
					*transaction_bandwidth_.GetHashCode()
					*number_of_objects_.GetHashCode()
					*trylock_successes_.GetHashCode()
					;
			}
			/// <summary>
			/// Comparison helper, primarily for interface IComparable.
			/// </summary>
			/// <param name="other">The other object to compare to.</param>
			/// <returns>An integer result where before(-1)/same(0) after(1).</returns>
			public int CompareTo(RowType other){
				// The cell_ field is compared first, so sorted rows group by cell. The remaining
				// fields decide order only within one cell.
				if(cell_!=other.cell_) { if(cell_<other.cell_) return -1; else return 1; }
				if(mean_event_latency_ != other.mean_event_latency_)  { if(mean_event_latency_ < other.mean_event_latency_) return -1; else return 1; }
				if(max_event_latency_ != other.max_event_latency_)  { if(max_event_latency_ < other.max_event_latency_) return -1; else return 1; }
				if(transaction_rate_ != other.transaction_rate_)  { if(transaction_rate_ < other.transaction_rate_) return -1; else return 1; }
				if(transaction_bandwidth_ != other.transaction_bandwidth_)  { if(transaction_bandwidth_ < other.transaction_bandwidth_) return -1; else return 1; }
				if(number_of_objects_ != other.number_of_objects_)  { if(number_of_objects_ < other.number_of_objects_) return -1; else return 1; }
				if(trylock_successes_ != other.trylock_successes_)  { if(trylock_successes_ < other.trylock_successes_) return -1; else return 1; }
				return 0;
			}
			/// <summary>
			/// Equality comparison helper, primarily for interface IEquatable.
			/// </summary>
			/// <param name="other">The other object to compare to.</param>
			/// <returns>True if the objects are equal, false if not.</returns>
			public bool Equals(RowType other) { return CompareTo(other)==0; }
		}
		#pragma warning disable 162
		#pragma warning disable 219
		#pragma warning disable 1591
		#pragma warning disable 414
		internal struct ___lop_key_cell_
		{
			internal IndexPrefix __prefix;
			internal Cell cell_;
			/// <summary>
			/// The cell-less key leaves cell_ at its default and records 0 as the first prefix
			/// argument. It is used for whole-table bounds, where the cell is not meant to matter.
			/// </summary>
			internal ___lop_key_cell_(ushort _prefix) { cell_ = new Cell(); __prefix = new IndexPrefix(0, _prefix); }
			/// <summary>
			/// The keyed form records 1 as the first prefix argument, marking that cell_ takes part
			/// in the key.
			/// </summary>
			internal ___lop_key_cell_(Cell cell_, ushort _prefix) { this.cell_ = cell_; __prefix = new IndexPrefix(1, _prefix); }
		}
		internal struct ___lop_cmp_cell_ : IComparer<___lop_key_cell_>
		{
			/// <summary>
			/// Keys are ordered first by prefix Field(0). The cell_ and Field(1) are compared only
			/// when Field(0) is 2, so keys that share any other Field(0) value compare equal
			/// regardless of cell.
			/// </summary>
			public int Compare(___lop_key_cell_ one, ___lop_key_cell_ other)
			{
				int diff = one.__prefix.Field(0) - other.__prefix.Field(0);
				if(diff!=0) return diff;
				if(one.__prefix.Field(0)!=2) return 0;
				diff=one.cell_.CompareTo(other.cell_);
				if(diff!=0) return diff;
				// When two keys name the same cell, Field(1) breaks the tie. This lets a bound
				// built with 1 or 3 sort before or after every stored key for that cell, which
				// holds 2.
				diff = one.__prefix.Field(1) - other.__prefix.Field(1);
				if (diff != 0) return diff;
				return 0;
			}
		}
		#pragma warning restore 1591
		#pragma warning restore 414
		#pragma warning restore 219
		#pragma warning restore 162
		/// <summary>
		///Obtain a cursor over all rows in the performance table.
		/// </summary>
		public static ICursor<RowType> cell_(ReadTransaction _xact) { return new Cursor<RowType, ___lop_key_cell_>(_xact._zd._index_table_Performance_cell_, _xact._zd._table_Performance, new ___lop_key_cell_(1), new ___lop_key_cell_(3)); }
		/// <summary>
		///Obtain a cursor over all rows in the performance table
		///with a given value for the cell_ field.
		/// </summary>
		public static ICursor<RowType> cell_(ReadTransaction _xact, Cell cell_) { return new Cursor<RowType, ___lop_key_cell_>(_xact._zd._index_table_Performance_cell_, _xact._zd._table_Performance, new ___lop_key_cell_(cell_, 1), new ___lop_key_cell_(cell_, 3)); }
		/// <summary>
		///Insert a new performance row.
		///Attempting to insert a row equal to (all fields equal to)
		///that of a previously inserted (and not subsequently deleted)
		///row will result in a DuplicateObjectException.
		/// </summary>
		public static void Insert(WriteTransaction xact, RowType row)
		{ xact._zd._table_Performance.Insert(xact.write_xact, row);
		}
		/// <summary>
		///Update a performance row.
		///The cell_ field may not be changed by an update.
		/// </summary>
		public static void Update(WriteTransaction xact, ICursor<RowType> cursor, RowType row)
		{ xact._zd._table_Performance.Update(xact.write_xact, cursor.RowId, row);
		}
		/// <summary>
		///Delete a performance row.
		/// </summary>
		public static void Delete(WriteTransaction xact, ICursor<RowType> cursor)
		{ xact._zd._table_Performance.Delete(xact.write_xact, cursor.RowId);
		}
		/// <summary>
		///Insert a new performance row.
		///Attempting to insert a row equal to (all fields equal to)
		///that of a previously inserted (and not subsequently deleted)
		///row will result in a DuplicateObjectException.
		///
		///Use this function to register changes to be made using
		///the ApplyPending function. The effect is as for the
		///immediately-applying version of this function, but with
		///application of the change deferred until a later time.
		///
		///Pending changes mean that helper threads can be created to
		///apply operations to the pending state outside of the
		///main concurrency control mechanism, and can then be
		///applied together (in an order consistent with the
		///initiation of the pending changes) in a transaction at
		///a later time using ApplyPending.
		/// </summary>
		public static void InsertPending(WriteTransaction xact, RowType row)
		{ xact._zd._table_Performance.InsertPending(row);
		}
		/// <summary>
		///Update a performance row.
		///The cell_ field may not be changed by an update.
		///
		///Use this function to register changes to be made using
		///the ApplyPending function. The effect is as for the
		///immediately-applying version of this function, but with
		///application of the change deferred until a later time.
		///
		///Pending changes mean that helper threads can be created to
		///apply operations to the pending state outside of the
		///main concurrency control mechanism, and can then be
		///applied together (in an order consistent with the
		///initiation of the pending changes) in a transaction at
		///a later time using ApplyPending.
		/// </summary>
		public static void UpdatePending(WriteTransaction xact, ICursor<RowType> cursor, RowType row)
		{ xact._zd._table_Performance.UpdatePending(cursor.RowId, row);
		}
		/// <summary>
		///Delete a performance row.
		///
		///Use this function to register changes to be made using
		///the ApplyPending function. The effect is as for the
		///immediately-applying version of this function, but with
		///application of the change deferred until a later time.
		///
		///Pending changes mean that helper threads can be created to
		///apply operations to the pending state outside of the
		///main concurrency control mechanism, and can then be
		///applied together (in an order consistent with the
		///initiation of the pending changes) in a transaction at
		///a later time using ApplyPending.
		/// </summary>
		public static void DeletePending(WriteTransaction xact, ICursor<RowType> cursor)
		{ xact._zd._table_Performance.DeletePending(cursor.RowId);
		}
		/// <summary>
		///Apply internally held pending changes.
		///
		///Performs all the operations held internally from previous operations
		///made on this table without an explicit transaction.
		/// </summary>
		public static void ApplyPending(WriteTransaction xact)
		{ xact._zd._table_Performance.ApplyPending(xact.write_xact);
		}
	} // Performance
} // Zaltario.ULocation.PerformanceData
namespace Zaltario.ULocation.Driven
{
	/// <summary>
	///An Advanced-API server not derived from the Basic API.
	/// </summary>
	internal class _Server : UNET.TES.Server
	{
		private Schema _schema;
		private Server _server;
		#pragma warning disable 162
		#pragma warning disable 219
		#pragma warning disable 1591
		#pragma warning disable 414
		/// <summary>
		/// The multicast endpoint is derived from the service name. Servers with different names,
		/// such as cell-prefixed ones, get their own assignments.
		/// </summary>
		internal _Server(Schema _zd, Server _zs, string service_name) : base(_zd._zd, (System.Net.IPEndPoint)MulticastAssignment.AssignMcast(service_name), service_name, "ULocation", "Driven", 0, true)
		{ _schema = _zd; _server = _zs; }
		internal _Server(Schema _zd, Server _zs, string service_name, UCell.Cell cell) : base(_zd._zd, (System.Net.IPEndPoint)MulticastAssignment.AssignMcast(service_name), cell, service_name, "ULocation", "Driven", 0, true)
		{ _schema = _zd; _server = _zs; }
		public override bool Execute(Symbol _op, UBinaryReader _source, UBinaryWriter _sink)
		{
			// The dispatch key is the full scoped operation name. Any name not listed falls to the
			// default and returns false, which reports the operation as not handled.
			switch(_op.ToString())
			{
			case "ULocation::Driven::set_driven_object":
			{ 
					IsDrivenBy.RowType _arg0;
					TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType _arg0_mar = new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType();
					_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					// The operation is stamped onto the invocation data and stored on the schema
					// before the upcall, so the server implementation can read who called and
					// which operation through Schema.InvocationData.
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					// A failing upcall is rethrown as UpcallException with the original as the
					// inner exception. Nothing is written to the sink in that case.
					try { _res=_server.set_driven_object(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of set_driven_object failed", e); };
					// The result is written only after a successful upcall, and the method returns
					// true to mark the request as handled.
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			case "ULocation::Driven::remove_driven_object":
			{ 
					// This operation and the other remove calls take a single object rather than a
					// row, so the argument is read with the object marshaller.
					UBase.UObject _arg0;
					TalreLio.Zaltario.UBase.UObject _arg0_mar = new TalreLio.Zaltario.UBase.UObject();
					_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					try { _res=_server.remove_driven_object(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of remove_driven_object failed", e); };
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			case "ULocation::Driven::remove_driver_object":
			{ 
					UBase.UObject _arg0;
					TalreLio.Zaltario.UBase.UObject _arg0_mar = new TalreLio.Zaltario.UBase.UObject();
					_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					try { _res=_server.remove_driver_object(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of remove_driver_object failed", e); };
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			case "ULocation::Driven::remove_object":
			{ 
					UBase.UObject _arg0;
					TalreLio.Zaltario.UBase.UObject _arg0_mar = new TalreLio.Zaltario.UBase.UObject();
					_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					try { _res=_server.remove_object(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of remove_object failed", e); };
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			case "ULocation::Driven::assert_driven":
			{ 
					IsDrivenBy.RowType _arg0;
					TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType _arg0_mar = new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType();
					_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					try { _res=_server.assert_driven(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of assert_driven failed", e); };
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			case "ULocation::Driven::retract_driven":
			{ 
					IsDrivenBy.RowType _arg0;
					TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType _arg0_mar = new TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType();
					_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					try { _res=_server.retract_driven(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of retract_driven failed", e); };
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			case "ULocation::Driven::assert_driven_batch":
			{ 
					List<IsDrivenBy.RowType> _arg0;
						// The whole batch is unmarshalled before the upcall, and the handler
						// receives it as a single list with a single result.
						TalreLio.System.Collections.Generic.List<IsDrivenBy.RowType, TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType> _arg0_mar = new TalreLio.System.Collections.Generic.List<IsDrivenBy.RowType, TalreLio.Zaltario.ULocation.Driven.IsDrivenBy.RowType>();
						_arg0_mar.Unmarshall(_source, out _arg0);
					bool _res;
					TalreLio.System.Boolean _res_mar = new TalreLio.System.Boolean();
					TalreLio.Zaltario.UBase.InvocationData _invoc_mar = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _invoc;
					_invoc_mar.Unmarshall(_source, out _invoc);
					_invoc.Operation = _op;
					_schema.InvocationData = _invoc;
					try { _res=_server.assert_driven_batch(_schema, _arg0); } catch (Exception e) { throw new UpcallException("Server upcall of assert_driven_batch failed", e); };
					_res_mar.Marshall(_sink, ref _res);
				
				
				return true;
			}
			default:
				return false;
			}
		}
		#pragma warning restore 1591
		#pragma warning restore 414
		#pragma warning restore 219
		#pragma warning restore 162
	}
}
