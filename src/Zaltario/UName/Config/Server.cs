using Zaltario.UBase;

namespace Zaltario.UName.Config
{
    /// <summary>
    /// A Config service: derive from this, implement each operation, and pass it to
    /// Schema.ConnectAsServer.
    /// </summary>
    public abstract class Server
    {
        public abstract bool assert_unique_name(Schema schema, Symbol t);
        public abstract void retract_unique_name(Schema schema, Symbol t);
        public abstract bool assert_user_visible(Schema schema, Symbol t, string visible_name);
        public abstract bool retract_user_visible(Schema schema, Symbol t);
    }
}
