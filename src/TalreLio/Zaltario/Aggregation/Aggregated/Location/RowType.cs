/*
 * Converts an aggregated location row to and from a binary stream by handing each field to the
 * marshaller struct for its type. Marshall writes the cell, object, position, time, accuracy and
 * sleeping flag in that order, and Unmarshall reads them back in the same order. Together the two
 * methods fix the byte layout, so they must change together. The struct keeps no state.
 */
namespace TalreLio.Zaltario.Aggregation.Aggregated.Location {
  using global::System.IO;

  public struct RowType : global::Zaltario.UBase.IMarshaller<global::Zaltario.Aggregation.Aggregated.Location.RowType> {
    
    /// <summary>
    /// Forwards to the ref overload with the local parameter copy, so the caller's own variable is
    /// never passed by reference.
    /// </summary>
    public void Marshall(BinaryWriter sink, global::Zaltario.Aggregation.Aggregated.Location.RowType value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.Aggregation.Aggregated.Location.RowType value) {
      TalreLio.Zaltario.UCell.Cell m2 = default;
      m2.Marshall(sink, ref value.cell_);
      Zaltario.UBase.UObject m3 = default;
      m3.Marshall(sink, ref value.object_);
      Zaltario.UBase.Position m4 = default;
      m4.Marshall(sink, ref value.position_);
      System.DateTime m5 = default;
      m5.Marshall(sink, ref value.time_);
      TalreLio.Zaltario.ULocation.Accuracy m6 = default;
      m6.Marshall(sink, ref value.accuracy_);
      System.Boolean m7 = default;
      m7.Marshall(sink, ref value.sleeping_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.Aggregation.Aggregated.Location.RowType value) {
      TalreLio.Zaltario.UCell.Cell m2 = default;
      m2.Unmarshall(source, out value.cell_);
      Zaltario.UBase.UObject m3 = default;
      m3.Unmarshall(source, out value.object_);
      Zaltario.UBase.Position m4 = default;
      m4.Unmarshall(source, out value.position_);
      System.DateTime m5 = default;
      m5.Unmarshall(source, out value.time_);
      TalreLio.Zaltario.ULocation.Accuracy m6 = default;
      m6.Unmarshall(source, out value.accuracy_);
      System.Boolean m7 = default;
      m7.Unmarshall(source, out value.sleeping_);
    }

    /// <summary>
    /// Returns the row that the out overload fills.
    /// </summary>
    public global::Zaltario.Aggregation.Aggregated.Location.RowType Unmarshall(BinaryReader source) {
      global::Zaltario.Aggregation.Aggregated.Location.RowType value;
      Unmarshall(source, out value);
      return value;
    }    
  }
}
