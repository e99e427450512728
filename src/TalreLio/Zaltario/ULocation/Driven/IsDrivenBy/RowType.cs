/*
 * Serializes a driven-by row as the driven object, then the driver object, then a transform, each
 * through the marshaller for its type.
 */
namespace TalreLio.Zaltario.ULocation.Driven.IsDrivenBy {
  using global::System.IO;

  public struct RowType : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.Driven.IsDrivenBy.RowType> {

    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.Driven.IsDrivenBy.RowType value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.Driven.IsDrivenBy.RowType value) {
      Zaltario.UBase.UObject m2 = default;
      m2.Marshall(sink, ref value.driven_);
      // Both objects share a type, so swapping the two calls compiles but exchanges driver and
      // driven in the stream.
      Zaltario.UBase.UObject m3 = default;
      m3.Marshall(sink, ref value.driver_);
      Transform m4 = default;
      m4.Marshall(sink, ref value.transform_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.Driven.IsDrivenBy.RowType value) {
      Zaltario.UBase.UObject m2 = default;
      m2.Unmarshall(source, out value.driven_);
      Zaltario.UBase.UObject m3 = default;
      m3.Unmarshall(source, out value.driver_);
      // The transform is read last, matching its position in Marshall.
      Transform m4 = default;
      m4.Unmarshall(source, out value.transform_);
    }

    public global::Zaltario.ULocation.Driven.IsDrivenBy.RowType Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.Driven.IsDrivenBy.RowType value;
      Unmarshall(source, out value);
      return value;
    }
  }

}
