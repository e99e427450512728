namespace Zaltario.UTagOperations.TagTypes {
    /// <summary>
    /// A TagTypes service: derive from this, implement each operation, and pass it to
    /// Schema.ConnectAsServer.
    /// </summary>
    public abstract class Server {
        public abstract bool assert_type_name(Schema schema, global::Zaltario.UTagOperations.TagType type, global::Zaltario.UTagOperations.TagType prototype, System.String name);
        public abstract bool delete_type(Schema schema, global::Zaltario.UTagOperations.TagType type);
        public abstract void assert_tag_type(Schema schema, ulong tag, global::Zaltario.UTagOperations.TagType type);
        public abstract void retract_tag_type(Schema schema, ulong tag);
    }
}
