using System;
using System.Collections.Generic;
using System.IO;
using UNET;
using UNET.Marshalling;
using UNET.TES;
using UNET.Services;
using Zaltario.UBase;
using Zaltario.UCell;

/* 
 * Schema: URep::Update
 * 
 * Identifier: URep%Update
 * Description: 

 *  The Update schema provides support for typed communication about
 *  (UNS-named) objects.  It manages information about the models
 *  instantiated by objects as well as providing a message transport
 *  between tools and models.
 *  
 */
namespace Zaltario.URep {
	namespace Update {
		/* Class: Schema [class]
		 * 
		 * Description:

		 * A schema object is a container for knowledge about how to map a
		 * remote procedure name, identifying specific procedure to local
		 * code, for an implementation of a remote procedure call.  If an
		 * implementation is a server, the schema is server-side, and if the
		 * implementation is a client, the schema is client-side.
		 * 
		 */
		public class Schema : IConvertibleSchema, IDisposable {
			/// <summary>
			/// Underlying typed data store; the transactions, the persistence layer and both
			/// connection kinds are built on it.
			/// </summary>
			internal UNET.TES.Schema _zd=null;
			/// <summary>
			/// Client connection. It is non-null only between ConnectAsClient and Disconnect, and
			/// the remote procedure stubs check it before invoking.
			/// </summary>
			internal UNET.TES.Client _zc=null;
			/// <summary>
			/// Created only when ConnectAsServer asks for persistence. Disconnect leaves it in
			/// place.
			/// </summary>
			UNET.TES.Persistent _zp=null;
			/// <summary>
			/// Converters collected by AddConverter. They are read only when a persistent server
			/// connection is made, so later additions have no effect on it.
			/// </summary>
			List<SchemaConverter> _zl;
			/// <summary>
			/// Server connection. Together with _zc it decides whether ReadTransaction treats the
			/// schema as connected.
			/// </summary>
			_Server _zs=null;
			/// <summary>
			/// Backs ReadTransactionPreconditionOverride. When true, both ReadTransaction checks
			/// are skipped.
			/// </summary>
			bool _rxpo=false;
			/// <summary>
			/// Set by the server dispatcher before each upcall, so it holds only the most recent
			/// call's data.
			/// </summary>
			InvocationData _invd;
			/* Constructor: Schema(dataless) [constructor]
			 * 
			 * Parameters:
			 * dataless: bool - If true, the schema is to operate in dataless mode

			 * 
			 * Description: Creates an uninitialised URep::Update::Schema object, with dataless determining
			 * whether the schema is a dataless schema.

			 * 
			 */
			public Schema(bool dataless)
			{
				// The list is created before anything else so AddConverter works on a freshly
				// built schema.
				_zl=new List<SchemaConverter>();
				_zd=new UNET.TES.Schema(dataless);
				// The model type hierarchy is declared on every construction, before Globalise
				// publishes it. Adding a type means adding its assertions above the Globalise
				// call.
				Inheritance.Assert("URep::Model","UBase::Object");
				Inheritance.Assert("URep::ModelInstance","UBase::Object");
				Inheritance.Assert("URep::ModelInstance","ULocation::FallbackObject");
				Inheritance.Assert("URep::BasicModel","UBase::Object");
				Inheritance.Assert("URep::BasicModel","URep::Model");
				Inheritance.Assert("URep::LODModel","UBase::Object");
				Inheritance.Assert("URep::LODModel","URep::Model");
				Inheritance.Assert("URep::Model2D","UBase::Object");
				Inheritance.Assert("URep::Model2D","URep::BasicModel");
				Inheritance.Assert("URep::Transparent","UBase::Object");
				// This must follow all the assertions above. An assertion placed after it would
				// not be part of the published hierarchy.
				Inheritance.Globalise();
			}

			/* Property: ReadTransactionPreconditionOverride [property]
			 * 
			 * Type: bool
			 * Get/Set: Get, Set
			 * 

			 * 
			 * Description:
			 * Setting this property to true overrides the preconditions of the ReadTransaction() call which
			 * ensure that a ReadTransaction can't be created when the schema is dataless or disconnected.

			 * 
			 */
			public bool ReadTransactionPreconditionOverride{get{ return _rxpo;}set{ _rxpo = value;}}

			/* Property: AuthenticatedUser [property]
			 * 
			 * Type: ZeroedBinaryString
			 * Get/Set: Get, (none)
			 * 

			 * 
			 * Description:
			 * When the Schema is connected as a client, this property returns the authenticated user
			 * of the client connection.  If the schema is not connected as a client, null is returned.

			 * 
			 */			
			public ZeroedBinaryString AuthenticatedUser {get{ if (_zc==null) { return null; }return _zc.GetAuthenticatedUser();}}
			
			/* Property: InvocationData [property]
			 * 
			 * Type: InvocationData
			 * Get/Set: Get, Set
			 * 

			 * 
			 * Description:
			 * On the server-side, this property provides an InvocationData structure corresponding to the
			 * remote procedure call being invoked.  Only meaningful inside a remote procedure upcall.

			 * 
			 */						
			public InvocationData InvocationData {get{ return _invd;} set{ _invd = value;}}
			
			/* Method: Dispose() [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * (none)

			 * 
			 * Description:
			 * Disconnects the schema and releases the resources used by it.

			 * 
			 */
			public void Dispose(){ DisposeManaged(); GC.SuppressFinalize((object)this);}
			/// <summary>
			/// Disposal only disconnects. The data store and any persistence object are not
			/// released here.
			/// </summary>
			protected virtual void DisposeManaged() { Disconnect();}
		
			/* Method: Disconnect() [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Disconnect the schema from its service, disposing the client and server connections if any.

			 * 
			 */
			public void Disconnect(){
				// Each connection is disposed before its field is cleared, and each is
				// null-checked, so Disconnect can be called repeatedly or on a schema that never
				// connected.
				if (_zc!=null) { _zc.Dispose(); }
				_zc=null;
				if (_zs!=null) { _zs.Dispose();}
				_zs=null;
			}
			
			/* Method: GetHook() [method]
			 * 
			 * Returns: SchemaConversionHook

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Get a conversion hook that can be used on schemas that will
			 * receive much of their data from this schema.

			 * 
			 */
			public SchemaConversionHook GetHook()
			{
				var result = new SchemaConversionHook();
				// The hook is bound to this schema's data store, so the schemas it is handed to
				// read through this schema's data.
				result.Hook(_zd);
				return result;
			}
			
			/* Method: AddConverter(converter) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * converter: SchemaConverter

			 * 
			 * Description:
			 * Adds a schema converter.  The converter is used before loading persistent data.  Do not use this
			 * method after connecting the schema.

			 * 
			 */
			public void AddConverter(SchemaConverter converter){_zl.Add(converter);}
			
			/* Method: ReadTransaction() [method]
			 * 
			 * Returns: ReadTransaction

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Create a read transaction; a read transaction ensures that the calls in the read transaction observe state that is consistent at some point in the cell.  Create a read transaction and call its Dispose() method when finished reading from the cell.
			 * Unless ReadTransactionPreconditionOverride is set, a ClientException is thrown if the schema is dataless or disconnected.

			 * 
			 */
			public ReadTransaction ReadTransaction()
			{ 
				// Checked first, so a dataless schema reports the dataless error even when it is
				// also disconnected.
				if (!ReadTransactionPreconditionOverride && _zd.IsDataless()) {
					throw new ClientException("Attempt to create ReadTransaction on dataless schema","URep%Update");
				}
				// The schema counts as connected if either a client or a server connection exists.
				if (!ReadTransactionPreconditionOverride&&(_zs==null)&&(_zc==null)) {
					throw new ClientException("Attempt to create ReadTransaction on disconnected schema","URep%Update");
				}
				// With the override set, this line can be reached on a dataless or disconnected
				// schema.
				return new ReadTransaction(new UNET.TES.ReadTransaction(_zd),this);
			}
			
			/* Method: WriteTransaction() [method]
			 * 
			 * Returns: WriteTransaction

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Create a write transaction.  Create a write transaction and call its Dispose() method when finished writing to the cell.
			 * NULL will be returned if the schema is dataless.

			 * 
			 */
			public WriteTransaction WriteTransaction()
			{		WriteTransaction result=null;
				// A dataless schema returns null instead of throwing, unlike ReadTransaction, so
				// callers must null-check the result.
				if (!_zd.IsDataless()) {
					result = new WriteTransaction(new UNET.TES.WriteTransaction(_zd),this);
				}
				return result;
			}
			
			/* Method: ConnectAsClient() [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Connect to the service that implements this schema on the default cell.  If the schema is already
			 * connected, the preexisting service connection will be replaced by a new connection.
			 * Causes a Sync() after connecting.

			 * 
			 */
		
			public void ConnectAsClient()
			{
					ConnectAsClient(null);
			}
  
			/* Method: ConnectAsClient(cell_name) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * cell_name: string
			 * 

			 * 
			 * Description:
			 * Connect to a remote procedure implementation as a client, with the cell name to be used explicitly. 
			 * This connection replaces the preexisting service connection. The cell_name parameter is used as
			 * specified, without any inspection.  On null, the default cell is used.
			 * Sync() is performed.

			 * 
			 */
			public void ConnectAsClient(string cell_name)
			{
				string service_name="URep%Update";
				// The cell name becomes a prefix: cell "north" gives the service name
				// "north%URep%Update". Null keeps the bare name, which selects the default cell.
				if (cell_name!=null) { service_name=cell_name+"%"+service_name; }
				// Any existing client is overwritten without being disposed here.
				_zc = new UNET.TES.Client(_zd,service_name,true);
				// Sync runs right after connecting, so the caller sees synced data once this
				// returns.
				_zc.Sync();
			}
			
			/* Method: ConnectAsServer(service_impl,persistent,schema_major_version,schema_minor_version) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * service_impl: URep::Update::Server - The implementation of the schema's remote procedures
			 * persistent: bool - If true, register persistence of the implementation
			 * schema_major_version: uint - When persistent is true, the major version of the persistent data
			 * schema_minor_version: uint - When persistent is true, the minor version of the persistent data

			 * 
			 * Description:
			 * Connect to a service (which is constructed), setting the service's implementation to service_impl and
			 * optionally setting it up for persistence.  When persistent is true, the schema's converter list
			 * is used for the persistent data.

			 * 
			 */
			public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version)
			{
				string service_name="URep%Update";
				// Persistence is set up before the server is created, so persisted data is loaded
				// under the same service name the server then registers.
				CreateSchemaContents(service_impl,persistent,service_name,schema_major_version,schema_minor_version);
				// Any previous server connection is replaced without being disposed here.
				_zs = new _Server(this,service_impl,service_name);
			}

			/* Method: ConnectAsServer(service_impl,persistent,schema_major_version,schema_minor_version,cell) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * service_impl: URep::Update::Server - The implementation of the schema's remote procedures
			 * persistent: bool - If true, register persistence of the implementation
			 * schema_major_version: uint - When persistent is true, the major version of the persistent data
			 * schema_minor_version: uint - When persistent is true, the minor version of the persistent data
			 * cell: UCell::Cell - The cell to run the server on

			 * Description:
			 * Variant of ConnectAsServer with the cell, in which the service must be connected, specified.  The
			 * cell must not be null.
			 */
			public void ConnectAsServer(Server service_impl, bool persistent, uint schema_major_version, uint schema_minor_version, Cell cell)
			{
				// The cell id is the prefix: a cell whose Id prints as 7 gives "7%URep%Update". A
				// null cell throws here, before anything is created.
				string service_name=cell.Id.ToString()+"%URep%Update";
				CreateSchemaContents(service_impl,persistent,service_name,schema_major_version,schema_minor_version);
				_zs = new _Server(this,service_impl,service_name,cell);
			}
			
			void CreateSchemaContents(Server service_impl, bool persistent, string service_name, uint schema_major_version, uint schema_minor_version)
			{
					if (persistent) {
						// The meaning of 300 is internal to the persistence layer. The version
						// pair marks the stored data format.
						_zp = new UNET.TES.Persistent(_zd,300,schema_major_version,schema_minor_version);
						// Converters must be added before Init, because Init loads the stored
						// data.
						foreach (SchemaConverter converter in _zl) { _zp.AddConverter(converter); }
						// Init uses the full service name, so the same schema served on different
						// cells keeps separate persistent data.
						_zp.Init(service_name);
					
					}
			}
			
			/* Method: Dispatch(timeout) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * timeout: int - The timeout in milliseconds
			 * 

			 * 
			 * Description:
			 * Serve inward remote procedure calls from clients on the server connection, with the timeout specified.

			 * 
			 */
			public void Dispatch(int timeout)
			{
				// Served only on the server connection. The timeout is in milliseconds.
				_zs.Serve(timeout);
			}
			
			/* Method: AddCommitHandler(handler) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * handler: CommitEventHandler

			 * 
			 * Description:
			 * Add a commit event handler to the schema.

			 * 
			 */
			
			public void AddCommitHandler(UBase.CommitEventHandler handler)
			{
				_zd.AddUserCommitHandler(handler);
			}
			
			/* Method: AddEstablishHandler(handler) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * handler: EstablishEventHandler

			 * 
			 * Description:
			 * Add an establish event handler to the schema.

			 * 
			 */
			
			public void  AddEstablishHandler(UBase.EstablishEventHandler handler)
			{
				_zd.AddUserEstablishHandler(handler);
			}
			
			/* Method: AddInvalidHandler(handler) [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * handler: InvalidEventHandler

			 * 
			 * Description:
			 * Add an Invalid event handler to the schema.

			 * 
			 */
			
			public void  AddInvalidHandler(UBase.InvalidEventHandler handler)
			{
				_zd.AddUserInvalidHandler(handler);
			}
			
			/* Method: set_object_model_by_name(obj,mode,name,errors) [method] [remote protocol]
			 * 
			 * Returns: bool

			 * Parameters:
			 * obj: UBase::Object - The handle for the object.
			 * mode: UBase::Symbol - The identifier of the type of the input model.
			 * name: string - Name of the processed model source.
			 * errors: List<string> - List of errors and warnings that occurred during the model processing.

			 * 
			 * Description:
			 * Loads a model and associates it with an object by name.

			 * 
			 */
			
			public bool set_object_model_by_name(UBase.UObject obj,UBase.Symbol mode,string name, out List<string> errors)
			{
				TalreLio.Zaltario.UBase.UObject _zw_obj=new TalreLio.Zaltario.UBase.UObject();
				TalreLio.Zaltario.UBase.Symbol _zw_mode=new TalreLio.Zaltario.UBase.Symbol();
				TalreLio.System.String _zw_name=new TalreLio.System.String();
				TalreLio.System.Collections.Generic.List<string,TalreLio.System.String> _zw_errors=new TalreLio.System.Collections.Generic.List<string,TalreLio.System.String>();
				bool _return;
				TalreLio.System.Boolean _zw_return=new TalreLio.System.Boolean();
				
				// Checked before any marshalling, so a disconnected client fails without building
				// a request.
				if (_zc==null){ throw new ClientException("Attempt to invoke remote procedure set_object_model_by_name on disconnected client schema","URep%Update");}

				MemoryStream _zw_m=new MemoryStream();
				BinaryWriter _zw_sink=new UBinaryWriter(_zw_m);
					// Wire order: operation symbol, then obj, mode and name, then invocation data.
					// The server reads fields in exactly this order, so the order must not change.
					TalreLio.Zaltario.UBase.Symbol _zw_operation=new TalreLio.Zaltario.UBase.Symbol();	_zw_operation.Marshall(_zw_sink,new UBase.Symbol("URep::Update::set_object_model_by_name"));
				_zw_obj.Marshall(_zw_sink,ref obj);
				_zw_mode.Marshall(_zw_sink,ref mode);
				_zw_name.Marshall(_zw_sink,ref name);
								// Invocation data always comes last, after the procedure
								// arguments.
								TalreLio.Zaltario.UBase.InvocationData _zw_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();	_zw_invoc_data.Marshall(_zw_sink,InvocationDataFactory.CreateInvocationData(_zc));
								// A null reply stream is the only failure signal here, and it is
								// turned into an exception.
								Stream _zw_source=_zc.Invoke(_zw_m,false);
				if (_zw_source==null){throw new ClientException("Remote invocation of set_object_model_by_name failed","URep%Update");}
				BinaryReader _zw_sourceB=new UBinaryReader(_zw_source);
				// The reply carries the error list first and the boolean result second. Reading
				// them in the other order would misparse the reply.
				_zw_errors.Unmarshall(_zw_sourceB,out errors);
				_zw_return.Unmarshall(_zw_sourceB,out _return);
				return _return;}
			
			/* Method: remove_object_model(obj,mode,errors) [method] [remote protocol]
			 * 
			 * Returns: bool

			 * Parameters:
			 * obj: UBase::Object - The handle for the object.
			 * mode: UBase::Symbol - The identifier of the type of the input model.
			 * errors: List<string> - List of errors that occurred during model removal.

			 * 
			 * Description:
			 * Removes the model of a given type associated with an object.

			 * 
			 */
			
			public bool remove_object_model(UBase.UObject obj,UBase.Symbol mode, out List<string> errors)
			{
				TalreLio.Zaltario.UBase.UObject _zw_obj=new TalreLio.Zaltario.UBase.UObject();
				TalreLio.Zaltario.UBase.Symbol _zw_mode=new TalreLio.Zaltario.UBase.Symbol();
				TalreLio.System.Collections.Generic.List<string,TalreLio.System.String> _zw_errors=new TalreLio.System.Collections.Generic.List<string,TalreLio.System.String>();
				bool _return;
				TalreLio.System.Boolean _zw_return=new TalreLio.System.Boolean();
				
				// Checked before any marshalling, so a disconnected client fails without building
				// a request.
				if (_zc==null){ throw new ClientException("Attempt to invoke remote procedure remove_object_model on disconnected client schema","URep%Update");}

				MemoryStream _zw_m=new MemoryStream();
				BinaryWriter _zw_sink=new UBinaryWriter(_zw_m);
					// Wire order: operation symbol, obj, mode, then invocation data. It matches
					// set_object_model_by_name except that there is no name.
					TalreLio.Zaltario.UBase.Symbol _zw_operation=new TalreLio.Zaltario.UBase.Symbol();	_zw_operation.Marshall(_zw_sink,new UBase.Symbol("URep::Update::remove_object_model"));
				_zw_obj.Marshall(_zw_sink,ref obj);
				_zw_mode.Marshall(_zw_sink,ref mode);
								TalreLio.Zaltario.UBase.InvocationData _zw_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();	_zw_invoc_data.Marshall(_zw_sink,InvocationDataFactory.CreateInvocationData(_zc));
								Stream _zw_source=_zc.Invoke(_zw_m,false);
				if (_zw_source==null){throw new ClientException("Remote invocation of remove_object_model failed","URep%Update");}
				BinaryReader _zw_sourceB=new UBinaryReader(_zw_source);
				// The reply layout is the same as in set_object_model_by_name: errors first, then
				// the result.
				_zw_errors.Unmarshall(_zw_sourceB,out errors);
				_zw_return.Unmarshall(_zw_sourceB,out _return);
				return _return;}
			
		}
		/* Class: ReadTransaction [class]
		 * 
		 * Description:

		 * A read transaction captures the state of the associated service at some point in interaction with the cell.
		 * Once Dispose() has been called on a ReadTransaction, a new ReadTransaction must be created to observe newer data.

		 * 
		 */
		public class ReadTransaction : IDisposable {
			internal  Schema _zd;
			internal UNET.TES.ReadTransaction read_xact=null;
			internal ReadTransaction(UNET.TES.ReadTransaction read_xact, URep.Update.Schema _zd) {
				this.read_xact=read_xact;
				this._zd=_zd;
			}
			
			/* Method: Dispose() [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Dispose the read transaction.

			 * 
			 */
			public virtual void Dispose() 
			 {
			  // This disposes the underlying transaction. Newer data can be observed only through
			  // a new ReadTransaction.
			  read_xact.Dispose();
			 }
		}
		/* Class: WriteTransaction [class]
		 * 
		 * Description:

		 * A write transaction allows updates to the service data of the schema,
		 * exposing Commit and Rollback.

		 * 
		 */
		public class WriteTransaction : ReadTransaction {
			internal  UNET.TES.WriteTransaction write_xact=null;
			/// <summary>
			/// The base gets a null read transaction, and all work in this class goes through
			/// write_xact instead.
			/// </summary>
			internal WriteTransaction(UNET.TES.WriteTransaction write_xact,URep.Update.Schema _zd) : base((UNET.TES.ReadTransaction)null,_zd) {
				this.write_xact=write_xact;
			}

			
			public override void Dispose() 
			{
				// The override disposes only the write transaction, because the base part holds
				// none.
				write_xact.Dispose();
			}
			
			/* Method: Commit() [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Commit the changes in the write transaction to the service.

			 * 
			 */
			public void Commit()
			{
				write_xact.Commit();
			}

			/* Method: Rollback() [method]
			 * 
			 * Returns: void

			 * Parameters:
			 * (none)
			 * 

			 * 
			 * Description:
			 * Roll back the changes in the write transaction.

			 * 
			 */
			public void Rollback()
			{
				write_xact.Rollback();			
			}
		}
	   
	}
}
