// Marshallers of the BCL's value types (inside namespace TalreLio, System.X names these).
namespace TalreLio.System {
  using global::System.IO;

  /// <summary>
  /// One byte, 1 for true.
  /// </summary>
  public struct Boolean : global::Zaltario.UBase.IMarshaller<bool> {
    /// <summary>
    /// As in every marshaller here, the by-value overload forwards to the ref one and the out
    /// overload forwards to the returning one, so the wire form is written in one place each way.
    /// </summary>
    public void Marshall(BinaryWriter sink, bool value) { Marshall(sink, ref value); }
    /// <summary>
    /// BinaryWriter.Write(bool) writes a single byte.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref bool value) { sink.Write(value); }
    public void Unmarshall(BinaryReader source, out bool value) { value = Unmarshall(source); }
    /// <summary>
    /// ReadBoolean takes any nonzero byte as true.
    /// </summary>
    public bool Unmarshall(BinaryReader source) { return source.ReadBoolean(); }
  }

  /// <summary>
  /// Four bytes, little-endian.
  /// </summary>
  public struct Int32 : global::Zaltario.UBase.IMarshaller<int> {
    public void Marshall(BinaryWriter sink, int value) { Marshall(sink, ref value); }
    /// <summary>
    /// This is the same four-byte form the collection marshallers use for their counts.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref int value) { sink.Write(value); }
    public void Unmarshall(BinaryReader source, out int value) { value = Unmarshall(source); }
    /// <summary>
    /// ReadInt32 consumes exactly four bytes.
    /// </summary>
    public int Unmarshall(BinaryReader source) { return source.ReadInt32(); }
  }

  /// <summary>
  /// Eight bytes, little-endian.
  /// </summary>
  public struct UInt64 : global::Zaltario.UBase.IMarshaller<ulong> {
    public void Marshall(BinaryWriter sink, ulong value) { Marshall(sink, ref value); }
    /// <summary>
    /// The value is unsigned, so the full 64-bit range survives with no sign bit.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref ulong value) { sink.Write(value); }
    public void Unmarshall(BinaryReader source, out ulong value) { value = Unmarshall(source); }
    public ulong Unmarshall(BinaryReader source) { return source.ReadUInt64(); }
  }

  /// <summary>
  /// Eight bytes, IEEE 754.
  /// </summary>
  public struct Double : global::Zaltario.UBase.IMarshaller<double> {
    public void Marshall(BinaryWriter sink, double value) { Marshall(sink, ref value); }
    /// <summary>
    /// Write(double) writes all eight bytes of the value, so NaN and negative zero come back as
    /// they went.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref double value) { sink.Write(value); }
    public void Unmarshall(BinaryReader source, out double value) { value = Unmarshall(source); }
    public double Unmarshall(BinaryReader source) { return source.ReadDouble(); }
  }

  /// <summary>
  /// A presence flag, then the length-prefixed UTF-8 text, so null survives.
  /// </summary>
  public struct String : global::Zaltario.UBase.IMarshaller<string> {
    public void Marshall(BinaryWriter sink, string value) { Marshall(sink, ref value); }
    /// <summary>
    /// The flag byte comes first and the text only when present. BinaryWriter.Write(string)
    /// prefixes the UTF-8 byte length as a 7-bit-encoded integer, so "ab" becomes 01 02 61 62, an
    /// empty string becomes 01 00, and null becomes the single byte 00.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref string value) { sink.Write(value != null); if (value != null) sink.Write(value); }
    public void Unmarshall(BinaryReader source, out string value) { value = Unmarshall(source); }
    /// <summary>
    /// The flag is read first, and ReadString runs only when the flag is true.
    /// </summary>
    public string Unmarshall(BinaryReader source) { return source.ReadBoolean() ? source.ReadString() : null; }
  }

  /// <summary>
  /// The 64-bit binary form, which keeps the kind (UTC or local).
  /// </summary>
  public struct DateTime : global::Zaltario.UBase.IMarshaller<global::System.DateTime> {
    public void Marshall(BinaryWriter sink, global::System.DateTime value) { Marshall(sink, ref value); }
    /// <summary>
    /// ToBinary packs the Kind with the ticks, so a Utc value, such as the example's event times,
    /// comes back as Utc.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref global::System.DateTime value) { sink.Write(value.ToBinary()); }
    public void Unmarshall(BinaryReader source, out global::System.DateTime value) { value = Unmarshall(source); }
    public global::System.DateTime Unmarshall(BinaryReader source) { return global::System.DateTime.FromBinary(source.ReadInt64()); }
  }

  /// <summary>
  /// Its ticks.
  /// </summary>
  public struct TimeSpan : global::Zaltario.UBase.IMarshaller<global::System.TimeSpan> {
    public void Marshall(BinaryWriter sink, global::System.TimeSpan value) { Marshall(sink, ref value); }
    /// <summary>
    /// Ticks are 100-nanosecond units written as an Int64, so 5 seconds goes out as 50000000.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref global::System.TimeSpan value) { sink.Write(value.Ticks); }
    public void Unmarshall(BinaryReader source, out global::System.TimeSpan value) { value = Unmarshall(source); }
    public global::System.TimeSpan Unmarshall(BinaryReader source) { return new global::System.TimeSpan(source.ReadInt64()); }
  }
}
