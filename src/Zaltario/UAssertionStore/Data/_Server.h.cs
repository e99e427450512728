/*
 * Receives remote calls for the assertion store's data interface and forwards each one to a Server
 * object. Execute picks the operation by its symbol text and reads the arguments from the binary
 * stream. It then reads an InvocationData record, stamps it with the operation and stores it on
 * the shared Schema before making the upcall. Persistent and transient operations come in parallel
 * sets of assert, retract, retract-all and apply-batch, each upcall receiving the Schema first.
 * Failures in an upcall are wrapped in an UpcallException, and unknown operations return false.
 */
using System;
using System.Collections.Generic;

using Zaltario.UBase;
using UNET;
using UNET.Marshalling;
using UNET.TES;

using TalreLio.System.Collections.Generic;
using Zaltario.UCell;
using st = TalreLio.Zaltario.UAssertionStore;
using mb = TalreLio.Zaltario.UBase;

#pragma warning disable  0219  // Warning CS0219: variable assigned but never used
#pragma warning disable  0168  // Warning CS0168: variable declared but never used

namespace Zaltario.UAssertionStore.Data
{
class _Server
    : UNET.TES.Server
{
    /// <summary>
    /// Shared with every upcall; Execute overwrites its InvocationData before each call, so the
    /// Schema carries the data of the call being dispatched.
    /// </summary>
    Schema _schema;
    /// <summary>
    /// Receives every upcall made from Execute.
    /// </summary>
    Server _server;

    /// <summary>
    /// The endpoint comes from a multicast assignment keyed by the same service_name; the cast
    /// raises InvalidCastException if the assignment yields an object of another type.
    /// </summary>
    internal _Server(Schema _zd, Server _zs, string service_name)
        : base(  _zd._zd
               , (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name)
               , service_name
               , "UAssertionStore", "Data",  0,  true
           )
    {
      _schema = _zd;
      _server = _zs;
    }

    /// <summary>
    /// Same as the other constructor, but also hands the base server a cell.
    /// </summary>
    internal _Server(
        Schema _zd,
        Server _zs,
        string service_name,
        Zaltario.UCell.Cell cell
    )
        : base(
              _zd._zd,
              (System.Net.IPEndPoint)UNET.TES.MulticastAssignment.AssignMcast(service_name),
              cell,
              service_name,
              "UAssertionStore", "Data",
              0,
              true)
    {
      _schema = _zd;
      _server = _zs;
    }

    /// <summary>
    /// Returns true once an operation has been dispatched, and false when the symbol text matches
    /// none of the cases.
    /// </summary>
    public override bool
    Execute (
        UBase.Symbol _op,
        UNET.Marshalling.UBinaryReader _source,
        UNET.Marshalling.UBinaryWriter _sink
    )
    {
        // Matching uses the full qualified name, so a renamed interface or operation falls through
        // to false.
        switch (_op.ToString ()) {
            case "UAssertionStore::Data::persistent_assert":
            {
                // Arguments must be read in the order the caller wrote them: the row first, then
                // the invocation data. The throwaway instance of the marshalling type serves only
                // to call Unmarshall, which fills the out variable.
                AssertionRow row;
                ((st.AssertionRow)(new st.AssertionRow ())).Unmarshall (_source, out row);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                // The stamped record is set on the schema before the upcall, which receives that
                // schema and can read it there.
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.persistent_assert (_schema, row);
                } catch (Exception ex) {
                    // Any exception from the Server is rethrown as an UpcallException that names
                    // the operation and keeps the original as its inner exception.
                    throw new UpcallException ("Server upcall of persistent_assert failed", ex);
                }
                return true;
            }
            case "UAssertionStore::Data::persistent_retract":
            {
                AssertionRow row;
                ((st.AssertionRow)(new st.AssertionRow ())).Unmarshall (_source, out row);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.persistent_retract (_schema, row);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of persistent_retract failed", ex);
                }
                return true;
            }

            case "UAssertionStore::Data::persistent_retract_all":
            {
                // Retract-all takes no row: it reads a type symbol and then a blob for where, both
                // ahead of the invocation data.
                Symbol assertion_type;
                ((mb.Symbol)(new mb.Symbol ())).Unmarshall (_source, out assertion_type);
                Blob where;
                ((mb.Blob)(new mb.Blob ())).Unmarshall (_source, out where);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.persistent_retract_all (_schema, assertion_type, where);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of persistent_retract_all failed", ex);
                }
                return true;
            }
            case "UAssertionStore::Data::persistent_apply_batch":
            {
                // The batch arrives as two lists, inserts before deletes; both are fully read
                // before the invocation data and are handed to the Server together in one upcall.
                List<AssertionRow> inserts;
                ((List < AssertionRow,  st.AssertionRow >)(new List < AssertionRow,  st.AssertionRow > ())).Unmarshall (_source, out inserts);
                List<AssertionRow> deletes;
                ((List < AssertionRow,  st.AssertionRow >)(new List < AssertionRow,  st.AssertionRow > ())).Unmarshall (_source, out deletes);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.persistent_apply_batch (_schema, inserts, deletes);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of persistent_apply_batch failed", ex);
                }
                return true;
            }
            case "UAssertionStore::Data::transient_assert":
            {
                // Transient operations read and dispatch exactly like their persistent
                // counterparts; only the Server method called differs.
                AssertionRow row;
                ((st.AssertionRow)(new st.AssertionRow ())).Unmarshall (_source, out row);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.transient_assert (_schema, row);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of transient_assert failed", ex);
                }
                return true;
            }
            case "UAssertionStore::Data::transient_retract":
            {
                AssertionRow row;
                ((st.AssertionRow)(new st.AssertionRow ())).Unmarshall (_source, out row);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.transient_retract (_schema, row);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of transient_retract failed", ex);
                }
                return true;
            }

            case "UAssertionStore::Data::transient_retract_all":
            {
                Symbol assertion_type;
                ((mb.Symbol)(new mb.Symbol ())).Unmarshall (_source, out assertion_type);
                Blob where;
                ((mb.Blob)(new mb.Blob ())).Unmarshall (_source, out where);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.transient_retract_all (_schema, assertion_type, where);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of transient_retract_all failed", ex);
                }
                return true;
            }
            case "UAssertionStore::Data::transient_apply_batch":
            {
                List<AssertionRow> inserts;
                ((List < AssertionRow,  st.AssertionRow >)(new List < AssertionRow,  st.AssertionRow > ())).Unmarshall (_source, out inserts);
                List<AssertionRow> deletes;
                ((List < AssertionRow,  st.AssertionRow >)(new List < AssertionRow,  st.AssertionRow > ())).Unmarshall (_source, out deletes);
                UBase.InvocationData _idata;
                ((mb.InvocationData)(new mb.InvocationData ())).Unmarshall (_source, out _idata);
                _idata.Operation = _op;
                _schema.InvocationData = _idata;
                try {
                    _server.transient_apply_batch (_schema, inserts, deletes);
                } catch (Exception ex) {
                    throw new UpcallException ("Server upcall of transient_apply_batch failed", ex);
                }
                return true;
            }
        }
        // Unrecognised operation: nothing has been read from _source and no upcall has been made.
        return false;
    }
}
} // namespace Zaltario.UAssertionStore.Data
