// Marshallers of the Zaltario.UBase types.
namespace TalreLio.Zaltario.UBase {
  using global::System.IO;
  using UBase = global::Zaltario.UBase;

  /// <summary>
  /// Its 27-digit text form.
  /// </summary>
  public struct Id : UBase.IMarshaller<UBase.Id> {
    public void Marshall(BinaryWriter sink, UBase.Id value) { Marshall(sink, ref value); }
    /// <summary>
    /// ToString always gives 27 characters from an ASCII charset, so Write(string) puts out one
    /// length byte (27) and 27 text bytes: 28 bytes per Id.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref UBase.Id value) { sink.Write(value.ToString()); }
    public void Unmarshall(BinaryReader source, out UBase.Id value) { value = Unmarshall(source); }
    /// <summary>
    /// FromString clears the words before parsing and throws FormatException on any character
    /// outside the charset.
    /// </summary>
    public UBase.Id Unmarshall(BinaryReader source) {
      UBase.Id value = new UBase.Id();
      value.FromString(source.ReadString());
      return value;
    }
  }

  /// <summary>
  /// Its text through the String marshaller, so a nil Symbol survives.
  /// </summary>
  public struct Symbol : UBase.IMarshaller<UBase.Symbol> {
    public void Marshall(BinaryWriter sink, UBase.Symbol value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref UBase.Symbol value) {
      // A nil Symbol goes out as null, which is the one byte 00; any other Symbol goes out as the
      // flag, the length and the text.
      default(System.String).Marshall(sink, value.IsNil ? null : value.ToString());
    }
    public void Unmarshall(BinaryReader source, out UBase.Symbol value) { value = Unmarshall(source); }
    /// <summary>
    /// The text, or null for a nil Symbol, is handed back to the Symbol constructor.
    /// </summary>
    public UBase.Symbol Unmarshall(BinaryReader source) { return new UBase.Symbol(default(System.String).Unmarshall(source)); }
  }

  /// <summary>
  /// Its Id, then its dynamic type.
  /// </summary>
  public struct UObject : UBase.IMarshaller<UBase.UObject> {
    public void Marshall(BinaryWriter sink, UBase.UObject value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref UBase.UObject value) {
      // The Id goes first, then the dynamic type, and Unmarshall reads them in the same order: 28
      // bytes of Id, then the Symbol.
      default(Id).Marshall(sink, value.Id);
      default(Symbol).Marshall(sink, value.DynamicType);
    }
    public void Unmarshall(BinaryReader source, out UBase.UObject value) { value = Unmarshall(source); }
    public UBase.UObject Unmarshall(BinaryReader source) {
      UBase.Id id = default(Id).Unmarshall(source);
      // The id is read into a local so its bytes come off the stream before the Symbol's.
      return new UBase.UObject(id, default(Symbol).Unmarshall(source), 0x033468AB);
    }
  }

  /// <summary>
  /// X, Y, then Z.
  /// </summary>
  public struct Vector3D : UBase.IMarshaller<UBase.Vector3D> {
    public void Marshall(BinaryWriter sink, UBase.Vector3D value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref UBase.Vector3D value) {
      // Three doubles, 24 bytes in all, in X, Y, Z order.
      sink.Write(value.X);
      sink.Write(value.Y);
      sink.Write(value.Z);
    }
    public void Unmarshall(BinaryReader source, out UBase.Vector3D value) { value = Unmarshall(source); }
    public UBase.Vector3D Unmarshall(BinaryReader source) {
      // x and y are read into locals in order, so the third read gives Z.
      double x = source.ReadDouble(), y = source.ReadDouble();
      return new UBase.Vector3D(x, y, source.ReadDouble());
    }
  }

  /// <summary>
  /// A Position has no fields, so nothing goes on the wire.
  /// </summary>
  public struct Position : UBase.IMarshaller<UBase.Position> {
    /// <summary>
    /// No bytes are written and Unmarshall reads none, so a Position between other fields shifts
    /// nothing on the stream.
    /// </summary>
    public void Marshall(BinaryWriter sink, UBase.Position value) { }
    public void Marshall(BinaryWriter sink, ref UBase.Position value) { }
    public void Unmarshall(BinaryReader source, out UBase.Position value) { value = Unmarshall(source); }
    public UBase.Position Unmarshall(BinaryReader source) { return new UBase.Position(); }
  }

  /// <summary>
  /// A Quaternion has no fields, so nothing goes on the wire.
  /// </summary>
  public struct Quaternion : UBase.IMarshaller<UBase.Quaternion> {
    /// <summary>
    /// As with Position, nothing is written and a fresh Quaternion is returned.
    /// </summary>
    public void Marshall(BinaryWriter sink, UBase.Quaternion value) { }
    public void Marshall(BinaryWriter sink, ref UBase.Quaternion value) { }
    public void Unmarshall(BinaryReader source, out UBase.Quaternion value) { value = Unmarshall(source); }
    public UBase.Quaternion Unmarshall(BinaryReader source) { return new UBase.Quaternion(); }
  }

  /// <summary>
  /// The byte count (-1 for a null Blob), then the bytes.
  /// </summary>
  public struct Blob : UBase.IMarshaller<UBase.Blob> {
    public void Marshall(BinaryWriter sink, UBase.Blob value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref UBase.Blob value) {
      // A null Blob writes -1 and no bytes, while an empty one writes 0; ToArray copies Data into
      // the array that Write takes.
      sink.Write(value == null ? -1 : value.Data.Count);
      if (value != null)
        sink.Write(value.Data.ToArray());
    }
    public void Unmarshall(BinaryReader source, out UBase.Blob value) { value = Unmarshall(source); }
    public UBase.Blob Unmarshall(BinaryReader source) {
      int count = source.ReadInt32();
      // Any negative count is read as null; otherwise exactly count bytes are asked for.
      return count < 0 ? null : new UBase.Blob(source.ReadBytes(count));
    }
  }

  /// <summary>
  /// Invocation data carries nothing on the wire: the serving side sets its operation.
  /// </summary>
  public struct InvocationData : UBase.IMarshaller<UBase.InvocationData> {
    /// <summary>
    /// Both Marshall overloads ignore the value, and Unmarshall returns a new InvocationData.
    /// </summary>
    public void Marshall(BinaryWriter sink, UBase.InvocationData value) { }
    public void Marshall(BinaryWriter sink, ref UBase.InvocationData value) { }
    public void Unmarshall(BinaryReader source, out UBase.InvocationData value) { value = Unmarshall(source); }
    public UBase.InvocationData Unmarshall(BinaryReader source) { return new UBase.InvocationData(); }
  }
}
