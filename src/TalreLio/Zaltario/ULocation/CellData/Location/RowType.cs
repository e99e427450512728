/*
 * Converts a cell location row to and from a binary stream as four values in a fixed order: the
 * object, its position, the time and the accuracy. The accuracy is written last by its own
 * marshaller as a nested record.
 */
namespace TalreLio.Zaltario.ULocation.CellData.Location {
  using global::System.IO;

  public struct RowType : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.CellData.Location.RowType> {

    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.CellData.Location.RowType value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.CellData.Location.RowType value) {
      Zaltario.UBase.UObject m2 = default;
      m2.Marshall(sink, ref value.object_);
      Zaltario.UBase.Position m3 = default;
      m3.Marshall(sink, ref value.position_);
      System.DateTime m4 = default;
      m4.Marshall(sink, ref value.time_);
      Accuracy m5 = default;
      m5.Marshall(sink, ref value.accuracy_);
    }

    /// <summary>
    /// Must read the same four fields in the same order that Marshall writes them, so any change
    /// there needs the same change here.
    /// </summary>
    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.CellData.Location.RowType value) {
      Zaltario.UBase.UObject m2 = default;
      m2.Unmarshall(source, out value.object_);
      Zaltario.UBase.Position m3 = default;
      m3.Unmarshall(source, out value.position_);
      System.DateTime m4 = default;
      m4.Unmarshall(source, out value.time_);
      Accuracy m5 = default;
      m5.Unmarshall(source, out value.accuracy_);
    }

    public global::Zaltario.ULocation.CellData.Location.RowType Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.CellData.Location.RowType value;
      Unmarshall(source, out value);
      return value;
    }
  }

}
