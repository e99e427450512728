using System.Collections.Generic;
using Zaltario.UBase;

namespace Zaltario.UAssertionStore.Data
{
    /// <summary>
    /// A Data service: derive from this, implement each operation, and pass it to
    /// Schema.ConnectAsServer. A PartitionSchema may serve too, which gives the service its
    /// assertion_type_ cursors.
    /// </summary>
    public abstract class Server
    {
        public abstract void persistent_assert(Schema schema, AssertionRow row);
        public abstract void persistent_retract(Schema schema, AssertionRow row);
        public abstract void persistent_retract_all(Schema schema, Symbol assertion_type, Blob where);
        public abstract void persistent_apply_batch(Schema schema, List<AssertionRow> inserts, List<AssertionRow> deletes);
        public abstract void transient_assert(Schema schema, AssertionRow row);
        public abstract void transient_retract(Schema schema, AssertionRow row);
        public abstract void transient_retract_all(Schema schema, Symbol assertion_type, Blob where);
        public abstract void transient_apply_batch(Schema schema, List<AssertionRow> inserts, List<AssertionRow> deletes);
    }
}
