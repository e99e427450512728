using Zaltario.UBase;

namespace Zaltario.UAssertionStore.Configuration
{
    /// <summary>
    /// A Configuration service: derive from this, implement each operation, and pass it to
    /// Schema.ConnectAsServer.
    /// </summary>
    public abstract class Server
    {
        public abstract bool set_assertion_type(Schema schema, AssertionDefinition definition);
        public abstract bool remove_assertion_type(Schema schema, Symbol assertion_type);
    }
}
