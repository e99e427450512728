/*
 * Serializes a handover row as the object, the destination cell and the time, in that order. The
 * object and the time go through marshallers qualified with the TalreLio namespace.
 */
namespace TalreLio.Zaltario.ULocation.CellData.Handover {
  using global::System.IO;

  public struct RowType : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.CellData.Handover.RowType> {
    
    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.CellData.Handover.RowType value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.CellData.Handover.RowType value) {
      TalreLio.Zaltario.UBase.UObject m2 = default;
      m2.Marshall(sink, ref value.object_);
      // Cell is named without qualification here, so it resolves through the enclosing namespaces.
      Cell m3 = default;
      m3.Marshall(sink, ref value.destination_);
      TalreLio.System.DateTime m4 = default;
      m4.Marshall(sink, ref value.time_);
    }

    /// <summary>
    /// Reads in write order; each field is assigned through out before the next read begins.
    /// </summary>
    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.CellData.Handover.RowType value) {
      TalreLio.Zaltario.UBase.UObject m2 = default;
      m2.Unmarshall(source, out value.object_);
      Cell m3 = default;
      m3.Unmarshall(source, out value.destination_);
      TalreLio.System.DateTime m4 = default;
      m4.Unmarshall(source, out value.time_);
    }

    public global::Zaltario.ULocation.CellData.Handover.RowType Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.CellData.Handover.RowType value;
      Unmarshall(source, out value);
      return value;
    }
  }

}
