/*
 * Serializes a location accuracy as the valid flag followed by two doubles, GDOP and standard
 * error, and reads them back in that order.
 */
namespace TalreLio.Zaltario.ULocation {
  using global::System.IO;

  public struct Accuracy : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.Accuracy> {
    
    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.Accuracy value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.Accuracy value) {
      System.Boolean m2 = default;
      // Both doubles are written even when the flag is false, so the layout does not depend on it.
      m2.Marshall(sink, ref value.valid_);
      System.Double m3 = default;
      m3.Marshall(sink, ref value.GDOP_);
      System.Double m4 = default;
      m4.Marshall(sink, ref value.stderr_);
    }

    /// <summary>
    /// Both doubles have the same type, so swapping their reads here would compile but silently
    /// exchange their values.
    /// </summary>
    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.Accuracy value) {
      System.Boolean m2 = default;
      m2.Unmarshall(source, out value.valid_);
      System.Double m3 = default;
      m3.Unmarshall(source, out value.GDOP_);
      System.Double m4 = default;
      m4.Unmarshall(source, out value.stderr_);
    }

    public global::Zaltario.ULocation.Accuracy Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.Accuracy value;
      Unmarshall(source, out value);
      return value;
    }
  }
}
