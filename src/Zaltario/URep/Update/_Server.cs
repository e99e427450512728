/*
 * Server-side dispatcher for the URep Update interface, registered under a service name on a
 * multicast endpoint from UNET.TES.MulticastAssignment. Execute selects a case by operation name,
 * then unmarshals the arguments and the caller's InvocationData from the source and stores that
 * InvocationData on the shared Schema. It then calls the matching method on the wrapped Server and
 * writes the fault list and then the boolean result to the sink. Unknown operation names return
 * false.
 */
using UNET.Marshalling;
using System;
using System.Collections.Generic;
using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.URep.Update {
	internal class _Server: UNET.TES.Server {

		/// <summary>
		/// Schema passed into every upcall; each request overwrites its InvocationData before the
		/// upcall runs.
		/// </summary>
		private Schema _schema;
		private Server _server;

		/// <summary>
		/// The endpoint comes from service_name and is cast to IPEndPoint; the second constructor
		/// also passes a Cell to the base server.
		/// </summary>
		internal _Server(Schema _zd, Server _zs, string service_name): base(_zd._zd,(System.Net.IPEndPoint) UNET.TES.MulticastAssignment.AssignMcast(service_name),service_name, "URep","Update",(uint)0, true) {
			_schema = _zd;
			_server = _zs;
		}
		internal _Server(Schema _zd, Server _zs, string service_name, Cell cell): base(_zd._zd,(System.Net.IPEndPoint) UNET.TES.MulticastAssignment.AssignMcast(service_name), cell, service_name, "URep","Update",(uint)0, true) {
			_schema = _zd;
			_server = _zs;
		}

		public override bool Execute(Symbol _op, UBinaryReader _source, UBinaryWriter _sink) {
			switch(_op.ToString()) {
				case "URep::Update::set_object_model_by_name":{
					UObject _URep_object; TalreLio.Zaltario.UBase.UObject _TalreLio_Zaltario_UBase_UObject = new TalreLio.Zaltario.UBase.UObject();
					Symbol _URep_new_model; TalreLio.Zaltario.UBase.Symbol _TalreLio_Zaltario_UBase_Symbol = new TalreLio.Zaltario.UBase.Symbol();
					System.String _System_name; TalreLio.System.String _TalreLio_System_String = new TalreLio.System.String();
					List<System.String> _System_faults; TalreLio.System.Collections.Generic.List<System.String, TalreLio.System.String> _TalreLio_System_Collections_Generic_List_System_String_System_String = new TalreLio.System.Collections.Generic.List<System.String, TalreLio.System.String>();
					System.Boolean _System_result; TalreLio.System.Boolean _TalreLio_System_Boolean = new TalreLio.System.Boolean();

					// Reads must follow the order the sender wrote: object, new model Symbol,
					// name, then InvocationData; any other order misreads the stream.
					_TalreLio_Zaltario_UBase_UObject.Unmarshall(_source, out _URep_object );
					_TalreLio_Zaltario_UBase_Symbol.Unmarshall(_source, out _URep_new_model );
					_TalreLio_System_String.Unmarshall(_source, out _System_name );
					TalreLio.Zaltario.UBase.InvocationData _TalreLio_Zaltario_UBase_InvocationData = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _Zaltario_UBase_InvocationData;
					_TalreLio_Zaltario_UBase_InvocationData.Unmarshall(_source, out _Zaltario_UBase_InvocationData);
					// The operation Symbol is set on the decoded InvocationData before it is
					// placed on _schema, so the upcall sees this request's data through its schema
					// argument.
					_Zaltario_UBase_InvocationData.Operation = _op;
					_schema.InvocationData = _Zaltario_UBase_InvocationData;

					try {
							_System_result = _server.set_object_model_by_name(_schema, _URep_object, _URep_new_model, _System_name ,out _System_faults );
					}
					catch (Exception e) {
							// Wraps any upcall exception, keeping it as the inner exception;
							// nothing is written to the sink in that case.
							throw new UpcallException("Server upcall of set_object_model_by_name failed",e);
					}

					// Faults are written before the result, and the reader must take them in that
					// order.
					_TalreLio_System_Collections_Generic_List_System_String_System_String.Marshall(_sink, ref _System_faults );
					_TalreLio_System_Boolean.Marshall(_sink, ref _System_result );

					return true;
				}

				case "URep::Update::remove_object_model":{
					UObject _URep_object; TalreLio.Zaltario.UBase.UObject _TalreLio_Zaltario_UBase_UObject = new TalreLio.Zaltario.UBase.UObject();
					Symbol _URep_old_model; TalreLio.Zaltario.UBase.Symbol _TalreLio_Zaltario_UBase_Symbol = new TalreLio.Zaltario.UBase.Symbol();
					List<System.String> _System_faults; TalreLio.System.Collections.Generic.List<System.String, TalreLio.System.String> _TalreLio_System_Collections_Generic_List_System_String_System_String = new TalreLio.System.Collections.Generic.List<System.String, TalreLio.System.String>();
					System.Boolean _System_result; TalreLio.System.Boolean _TalreLio_System_Boolean = new TalreLio.System.Boolean();

					_TalreLio_Zaltario_UBase_UObject.Unmarshall(_source, out _URep_object );
					_TalreLio_Zaltario_UBase_Symbol.Unmarshall(_source, out _URep_old_model );
					TalreLio.Zaltario.UBase.InvocationData _TalreLio_Zaltario_UBase_InvocationData = new TalreLio.Zaltario.UBase.InvocationData();
					InvocationData _Zaltario_UBase_InvocationData;
					_TalreLio_Zaltario_UBase_InvocationData.Unmarshall(_source, out _Zaltario_UBase_InvocationData);
					_Zaltario_UBase_InvocationData.Operation = _op;
					_schema.InvocationData = _Zaltario_UBase_InvocationData;

					try {
							// Same sequence as the case above, without the name argument.
							_System_result = _server.remove_object_model(_schema, _URep_object, _URep_old_model ,out _System_faults );
					}
					catch (Exception e) {
							throw new UpcallException("Server upcall of remove_object_model failed",e);
					}

					_TalreLio_System_Collections_Generic_List_System_String_System_String.Marshall(_sink, ref _System_faults );
					_TalreLio_System_Boolean.Marshall(_sink, ref _System_result );

					return true;
				}

			}
			// Reached for any operation name not matched above.
			return false;
		}

	}
}
