namespace Zaltario.UTagOperations.Management {
  /// <summary>
  /// A Management service: derive from this, implement each operation, and pass it to
  /// Schema.ConnectAsServer.
  /// </summary>
  public abstract class Server {
    public abstract void battery_replaced(Schema schema, ulong tag);
    public abstract void set_activity(Schema schema, ulong tag, Zaltario.UBase.Symbol status);
    public abstract void set_battery(Schema schema, ulong tag, bool changed, Zaltario.UBase.Symbol status);
  }
}
