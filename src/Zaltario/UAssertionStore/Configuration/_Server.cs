/*
 * Serves the two configuration operations of the assertion store. The base server receives a
 * request, and Execute matches the operation name. It then unmarshals the argument and the
 * caller's InvocationData from the same stream and makes the upcall on the Server implementation.
 * The invocation data is stored on the shared schema object before each upcall, so the
 * implementation reads it from the schema it is handed. The boolean result is marshalled to the
 * sink and true is returned; any other operation name yields false.
 */
using System;
using Zaltario.UCell;
using Zaltario.UBase;
using UNET.Marshalling;
using UNET.Services;

namespace Zaltario.UAssertionStore.Configuration
{
    /// <summary>
    /// Binds a Server implementation to the endpoint that AssignMcast gives for the service name,
    /// with the names UAssertionStore and Configuration fixed for the base server.
    /// </summary>
    internal class _Server : UNET.TES.Server
    {
        /// <summary>
        /// Schema handed to every upcall; its InvocationData property is overwritten for each
        /// request.
        /// </summary>
        private Schema _schema;
        /// <summary>
        /// Implementation whose methods Execute calls.
        /// </summary>
        private Server _server;

        internal _Server(Schema _zd, Zaltario.UAssertionStore.Configuration.Server _zs, string service_name)
            : base(_zd._schema, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), service_name, "UAssertionStore", "Configuration", 0U, true)
        {
            this._schema = _zd;
            this._server = _zs;
        }

        /// <summary>
        /// Same as the constructor above, but also passes the cell to the base server.
        /// </summary>
        internal _Server(Schema _zd, Zaltario.UAssertionStore.Configuration.Server _zs, string service_name, Zaltario.UCell.Cell cell)
            : base(_zd._schema, (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name), cell, service_name, "UAssertionStore", "Configuration", 0U, true)
        {
            this._schema = _zd;
            this._server = _zs;
        }


        public override bool Execute(Symbol _op, UBinaryReader _source, UBinaryWriter _sink)
        {
            String _op_string = _op.ToString();
            // Dispatch is by exact string match on the fully qualified operation name.
            if (_op_string == "UAssertionStore::Configuration::set_assertion_type")
            {
                AssertionDefinition a_definition;
                {
                    TalreLio.Zaltario.UAssertionStore.AssertionDefinition a_description___;
                    a_description___ = new TalreLio.Zaltario.UAssertionStore.AssertionDefinition();
                    // The argument is read first and the invocation data after it, so the reads
                    // must follow the order in which the caller wrote them.
                    a_description___.Unmarshall(_source, out a_definition);
                }
                bool _rv;
                {
                    TalreLio.System.Boolean __rv___;
                    __rv___ = new TalreLio.System.Boolean();
                    {
                        TalreLio.Zaltario.UBase.InvocationData _schema___;
                        _schema___ = new TalreLio.Zaltario.UBase.InvocationData();
                        InvocationData _schema__;
                        _schema___.Unmarshall(_source, out _schema__);
                        // The operation symbol is copied into the invocation data so the upcall
                        // can see which operation it serves.
                        _schema__.Operation = _op;
                        _schema.InvocationData = _schema__;
                    }
                    try
                    {
                        _rv = this._server.set_assertion_type(_schema, a_definition);
                    }
                    catch (System.Exception __e)
                    {
                        // Any exception from the implementation is rethrown as UpcallException
                        // with the original as inner exception, and nothing is written to the sink
                        // in that case.
                        throw new UpcallException("Server upcall of set_assertion_type failed", __e);
                    }
                    // The boolean reply is written only after a successful upcall.
                    __rv___.Marshall(_sink, ref _rv);
                }
                return true;
            }
            else
                if (_op_string == "UAssertionStore::Configuration::remove_assertion_type")
                {
                    Symbol a_type;
                    {
                        TalreLio.Zaltario.UBase.Symbol a_type___;
                        a_type___ = new TalreLio.Zaltario.UBase.Symbol();
                        // remove_assertion_type reads a Symbol instead of a definition, then
                        // follows the same invocation-data, upcall and reply steps.
                        a_type___.Unmarshall(_source, out a_type);
                    }
                    bool _rv;
                    {
                        TalreLio.System.Boolean __rv___;
                        __rv___ = new TalreLio.System.Boolean();
                        {
                            TalreLio.Zaltario.UBase.InvocationData _schema___;
                            _schema___ = new TalreLio.Zaltario.UBase.InvocationData();
                            InvocationData _schema__;
                            _schema___.Unmarshall(_source, out _schema__);
                            _schema__.Operation = _op;
                            _schema.InvocationData = _schema__;
                        }
                        try
                        {
                            _rv = this._server.remove_assertion_type(_schema, a_type);
                        }
                        catch (System.Exception __e)
                        {
                            throw new UpcallException("Server upcall of remove_assertion_type failed", __e);
                        }
                        __rv___.Marshall(_sink, ref _rv);
                    }
                    return true;
                }
            // Unknown operation names end here, with the source unread and the sink untouched.
            return false;
        }
    }
}
