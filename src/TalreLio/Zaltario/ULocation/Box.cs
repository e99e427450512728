/*
 * Writes a box as its two corner vectors, p1 then p2, and reads them back in the same order.
 */
namespace TalreLio.Zaltario.ULocation {
  using global::System.IO;

  public struct Box : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.Box> {

    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.Box value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.Box value) {
      Zaltario.UBase.Vector3D m2 = default;
      // Both corners share a type, so swapping the order in either method compiles but exchanges
      // the corners.
      m2.Marshall(sink, ref value.p1_);
      Zaltario.UBase.Vector3D m4 = default;
      m4.Marshall(sink, ref value.p2_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.Box value) {
      Zaltario.UBase.Vector3D m2 = default;
      m2.Unmarshall(source, out value.p1_);
      // The local name differs from Marshall, but this is still the second vector read and fills
      // p2.
      Zaltario.UBase.Vector3D m5 = default;
      m5.Unmarshall(source, out value.p2_);
    }

    public global::Zaltario.ULocation.Box Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.Box value;
      Unmarshall(source, out value);
      return value;
    }

  }

}
