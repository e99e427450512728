/*
 * Serves the remote procedures of the UName::Naming service by decoding each incoming call,
 * invoking the matching method on a Server implementation, and encoding any result. Two plain
 * structs, ObjectData and ObjectNamesAssetDetails, describe named objects by type and name.
 * _Server.Execute compares the operation's text against a fixed set of names. For a match it reads
 * the arguments from the request stream, then the invocation data, and publishes that data on the
 * shared Schema before the upcall. A non-void result is written to the reply stream, and the
 * method reports whether it recognised the operation.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UNET;
using UNET.Marshalling;
using UNET.TES;
using UNET.Services;
using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.UName{
	namespace Naming {
		/// <summary>
		/// Pairs a type symbol with a name; both fields are public and set together by the
		/// constructor, with no checks on either value.
		/// </summary>
		public struct ObjectData {
			public Zaltario.UBase.Symbol type_;
			public string name_;

			public ObjectData(Zaltario.UBase.Symbol type_, string name_) {
				this.type_ = type_;this.name_ = name_;
			}
		}
		/// <summary>
		/// Groups a translated name and a type symbol with a list of ObjectData entries; the
		/// constructor stores the list reference it is given, and a null list is accepted.
		/// </summary>
		public struct ObjectNamesAssetDetails {
			public string translated_name_;
			public Zaltario.UBase.Symbol type_;
			public List<ObjectData> object_data_;

			public ObjectNamesAssetDetails(string translated_name_, Zaltario.UBase.Symbol type_, List<ObjectData> object_data_) {
				this.translated_name_ = translated_name_;this.type_ = type_;this.object_data_ = object_data_;
			}
		}
		/// <summary>
		/// Binds one Schema and one Server implementation to the transport's server loop; the base
		/// class calls Execute for each incoming operation.
		/// </summary>
		internal class _Server : UNET.TES.Server {
			/// <summary>
			/// Receives each call's InvocationData just before the upcall, so it holds the data of
			/// the most recent call.
			/// </summary>
			Schema _schema;
			/// <summary>
			/// Implementation whose methods receive every decoded call together with _schema.
			/// </summary>
			Server _server;
			
			/// <summary>
			/// Registers on the multicast endpoint that MulticastAssignment picks for service_name,
			/// passing the inner UNET schema held in _zd._zd rather than the wrapper itself.
			/// </summary>
			internal _Server(Schema _zd, Server _zs, string service_name) : base(_zd._zd,(IPEndPoint)MulticastAssignment.AssignMcast(service_name),service_name,"UName","Naming",0,true)  {
			 
				_schema=_zd;
				_server =_zs;
			}

			/// <summary>
			/// Same as the other constructor, but also hands the given cell to the base server.
			/// </summary>
			internal _Server(Schema _zd, Server _zs, string service_name, Cell cell) : base(_zd._zd,(IPEndPoint)MulticastAssignment.AssignMcast(service_name),cell,service_name,"UName","Naming",0,true)  { 
				_schema=_zd;
				_server =_zs;
			}

			/// <summary>
			/// Returns true when _op names one of the twelve Naming operations handled below and
			/// false otherwise. Exceptions raised while reading arguments propagate unwrapped,
			/// while exceptions from the upcall arrive as UpcallException.
			/// </summary>
			public override bool Execute(UBase.Symbol _op,UBinaryReader _source,UBinaryWriter _sink)
			{	string _opName=_op.ToString();
				// Arguments are read in a fixed order (object, then name, then invocation data),
				// which must match the order in which the caller wrote them, or every later field
				// is misread.
				if (_opName=="UName::Naming::insert_object_name") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					// Stamps the operation onto the invocation data, so the implementation can
					// tell which call it is serving.
					invoc_data.Operation=_op;
					// Set before the upcall so the implementation can read the caller's invocation
					// data from the schema while it runs; the next call overwrites it.
					_schema.InvocationData=invoc_data;
					try {
						_server.insert_object_name(_schema,obj,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of insert_object_name failed",_zx);
					}
					// Void operations write nothing to _sink, so the reply carries no payload.
					return true;
				}
				// Same decoding as insert_object_name, but the upcall's bool result is sent back
				// to the caller.
				if (_opName=="UName::Naming::try_insert_object_name") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					bool _return;
					try {
						_return=_server.try_insert_object_name(_schema,obj,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of try_insert_object_name failed",_zx);
					}
					// The reply holds exactly one Boolean, written after the upcall has completed
					// normally.
					TalreLio.System.Boolean  _zz_return=new TalreLio.System.Boolean();
					_zz_return.Marshall(_sink,ref _return);
					return true;
				}
				// Decoded identically to insert_object_name; only the upcall differs.
				if (_opName=="UName::Naming::set_object_name") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					try {
						_server.set_object_name(_schema,obj,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of set_object_name failed",_zx);
					}
					return true;
				}
				// Decoded like set_object_name, and the bool result is returned to the caller.
				if (_opName=="UName::Naming::try_set_object_name") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					bool _return;
					try {
						_return=_server.try_set_object_name(_schema,obj,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of try_set_object_name failed",_zx);
					}
					TalreLio.System.Boolean  _zz_return=new TalreLio.System.Boolean();
					_zz_return.Marshall(_sink,ref _return);
					return true;
				}
				// Takes a whole object-to-name dictionary in a single argument rather than one
				// pair per call, and replies with one Boolean.
				if (_opName=="UName::Naming::set_object_names") {
					System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject,string> assignments;
					TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject,string,TalreLio.System.String>  _zz_assignments=new TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject,string,TalreLio.System.String>();
					_zz_assignments.Unmarshall(_source,out assignments);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					bool _return;
					try {
						_return=_server.set_object_names(_schema,assignments);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of set_object_names failed",_zx);
					}
					TalreLio.System.Boolean  _zz_return=new TalreLio.System.Boolean();
					_zz_return.Marshall(_sink,ref _return);
					return true;
				}
				// Reads an object and a name; no result is returned.
				if (_opName=="UName::Naming::remove_object_name") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					try {
						_server.remove_object_name(_schema,obj,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of remove_object_name failed",_zx);
					}
					return true;
				}
				// Only the object is read here, with no name argument before the invocation data.
				if (_opName=="UName::Naming::remove_object") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					try {
						_server.remove_object(_schema,obj);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of remove_object failed",_zx);
					}
					return true;
				}
				// Receives a sorted set of objects in one call; no result is written.
				if (_opName=="UName::Naming::remove_objects") {
					System.Collections.Generic.SortedSet<Zaltario.UBase.UObject> objects;
					TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>  _zz_objects=new TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>();
					_zz_objects.Unmarshall(_source,out objects);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					try {
						_server.remove_objects(_schema,objects);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of remove_objects failed",_zx);
					}
					return true;
				}
				// Only a name is read, with no object.
				if (_opName=="UName::Naming::remove_name") {
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					try {
						_server.remove_name(_schema,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of remove_name failed",_zx);
					}
					return true;
				}
				// Reads a name and replies with a sorted set of objects. Whatever set the
				// implementation returns is marshalled as is.
				if (_opName=="UName::Naming::get_objects") {
					string name;
					TalreLio.System.String  _zz_name=new TalreLio.System.String();
					_zz_name.Unmarshall(_source,out name);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					System.Collections.Generic.SortedSet<Zaltario.UBase.UObject> _return;
					try {
						_return=_server.get_objects(_schema,name);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of get_objects failed",_zx);
					}
					TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>  _zz_return=new TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>();
					_zz_return.Marshall(_sink,ref _return);
					return true;
				}
				// The regexp string is passed to the implementation unchanged; the implementation
				// alone interprets the pattern.
				if (_opName=="UName::Naming::match_objects") {
					string regexp;
					TalreLio.System.String  _zz_regexp=new TalreLio.System.String();
					_zz_regexp.Unmarshall(_source,out regexp);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					System.Collections.Generic.SortedSet<Zaltario.UBase.UObject> _return;
					try {
						_return=_server.match_objects(_schema,regexp);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of match_objects failed",_zx);
					}
					TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>  _zz_return=new TalreLio.System.Collections.Generic.SortedSet<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject>();
					_zz_return.Marshall(_sink,ref _return);
					return true;
				}
				// Reverse of get_objects: takes an object and replies with a sorted set of name
				// strings.
				if (_opName=="UName::Naming::get_names") {
					UBase.UObject obj;
					TalreLio.Zaltario.UBase.UObject  _zz_obj=new TalreLio.Zaltario.UBase.UObject();
					_zz_obj.Unmarshall(_source,out obj);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					System.Collections.Generic.SortedSet<string> _return;
					try {
						_return=_server.get_names(_schema,obj);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of get_names failed",_zx);
					}
					TalreLio.System.Collections.Generic.SortedSet<string,TalreLio.System.String>  _zz_return=new TalreLio.System.Collections.Generic.SortedSet<string,TalreLio.System.String>();
					_zz_return.Marshall(_sink,ref _return);
					return true;
				}
				// The type symbol is read before the dictionary, so a caller must write them in
				// that order. For example, a call carries the symbol, then the assignments, then
				// the invocation data.
				if (_opName=="UName::Naming::set_type_names") {
					UBase.Symbol type;
					TalreLio.Zaltario.UBase.Symbol  _zz_type=new TalreLio.Zaltario.UBase.Symbol();
					_zz_type.Unmarshall(_source,out type);
					System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject,string> assignments;
					TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject,string,TalreLio.System.String>  _zz_assignments=new TalreLio.System.Collections.Generic.SortedDictionary<Zaltario.UBase.UObject, TalreLio.Zaltario.UBase.UObject,string,TalreLio.System.String>();
					_zz_assignments.Unmarshall(_source,out assignments);
					UBase.InvocationData invoc_data;
					TalreLio.Zaltario.UBase.InvocationData  _zz_invoc_data=new TalreLio.Zaltario.UBase.InvocationData();
					_zz_invoc_data.Unmarshall(_source,out invoc_data);
					invoc_data.Operation=_op;
					_schema.InvocationData=invoc_data;
					try {
						_server.set_type_names(_schema,type,assignments);
					} catch (Exception _zx) {
						throw new UBase.UpcallException("Server upcall of set_type_names failed",_zx);
					}
					return true;
				}
				// Reached only when no branch matched the operation name; nothing has been read
				// from _source or written to _sink.
				return false;
			}
				
		}
	}
}
