/*
 * Writes and reads an object's type symbol, name and position in that fixed order, each through
 * the marshaller for its field type. Unmarshall must mirror Marshall call for call, or every later
 * value in the stream is misread. The asset details marshaller also uses this struct as the
 * element marshaller for its object location list.
 */
namespace TalreLio.Zaltario.Aggregation.Aggregated {
  using global::System.IO;

  public struct ObjectLocation : global::Zaltario.UBase.IMarshaller<global::Zaltario.Aggregation.Aggregated.ObjectLocation> {
    
    public void Marshall(BinaryWriter sink, global::Zaltario.Aggregation.Aggregated.ObjectLocation value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.Aggregation.Aggregated.ObjectLocation value) {
      Zaltario.UBase.Symbol m2 = default;
      m2.Marshall(sink, ref value.type_);
      System.String m3 = default;
      m3.Marshall(sink, ref value.name_);
      Zaltario.UBase.Position m4 = default;
      m4.Marshall(sink, ref value.position_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.Aggregation.Aggregated.ObjectLocation value) {
      Zaltario.UBase.Symbol m2 = default;
      m2.Unmarshall(source, out value.type_);
      System.String m3 = default;
      m3.Unmarshall(source, out value.name_);
      // Only the local name differs from Marshall; the position is still the third value read.
      Zaltario.UBase.Position m5 = default;
      m5.Unmarshall(source, out value.position_);
    }

    public global::Zaltario.Aggregation.Aggregated.ObjectLocation Unmarshall(BinaryReader source) {
      global::Zaltario.Aggregation.Aggregated.ObjectLocation value;
      Unmarshall(source, out value);
      return value;
    }

  }

}
