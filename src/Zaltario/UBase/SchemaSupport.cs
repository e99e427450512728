namespace Zaltario.UBase
{
  /// <summary>
  /// A schema whose stored tables can be converted from earlier versions.
  /// </summary>
  public interface IConvertibleSchema
  {
  }

  /// <summary>
  /// Converts tables stored under an earlier schema version; handed to the persistent store.
  /// </summary>
  public class SchemaConverter
  {
  }

  /// <summary>
  /// Opaque handle that schema-modification callbacks can later be hooked into.
  /// </summary>
  public class SchemaConversionHook
  {
    /// <summary>
    /// Attach to a schema. No callbacks are defined yet, so there is nothing to install.
    /// </summary>
    public void Hook(UNET.TES.Schema schema) { }
  }

  /// <summary>
  /// A user name or other secret text.
  /// </summary>
  public class ZeroedBinaryString
  {
    private readonly string value;

    public ZeroedBinaryString(string value) { this.value = value; }

    public override string ToString() { return value; }
  }
}
