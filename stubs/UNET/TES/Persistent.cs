// Stand-in for the UNET middleware: a schema's tables saved to a file after each commit and
// loaded again when its service starts.
using System.IO;
using UNET.Configuration;
using Zaltario.UBase;

namespace UNET.TES
{
  public class Persistent
  {
    /// <summary>
    /// The folder the tables of persistent services are saved in.
    /// </summary>
    private static readonly ConfigParam folder = new ConfigParam("unet_persistence_folder", Path.Combine(Path.GetTempPath(), "unet-persistence"));

    private readonly Schema schema;
    private string file;

    public Persistent(Schema schema, uint a, uint majorVersion, uint minorVersion) { this.schema = schema; }

    /// <summary>
    /// Converters rework tables saved under another schema version; this store keeps one version,
    /// so it runs none.
    /// </summary>
    public void AddConverter(SchemaConverter converter) { }

    /// <summary>
    /// Load the tables saved for the service, if any, and save them after each commit.
    /// </summary>
    public void Init(string serviceName)
    {
      Directory.CreateDirectory(folder.Value);
      file = Path.Combine(folder.Value, serviceName + ".tables");
      lock (schema.sync)
      {
        if (File.Exists(file))
          using (var source = new BinaryReader(File.OpenRead(file)))
            foreach (TableBase table in schema.tables)
              table.Load(source.ReadBytes(source.ReadInt32()));
        schema.persistent = this;
      }
    }

    internal void Save()
    {
      using (var sink = new BinaryWriter(File.Create(file + ".new")))
        foreach (TableBase table in schema.tables)
        {
          byte[] data = table.Save();
          sink.Write(data.Length);
          sink.Write(data);
        }
      File.Move(file + ".new", file, true);
    }
  }
}
