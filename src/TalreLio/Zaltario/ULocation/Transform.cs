/*
 * Writes a transform as its offset vector followed by its rotation quaternion, and reads them back
 * in that order.
 */
namespace TalreLio.Zaltario.ULocation {
  using global::System.IO;

  public struct Transform : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.Transform> {

    /// <summary>
    /// Forwards by-value calls to the ref overload, using the parameter copy.
    /// </summary>
    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.Transform value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.Transform value) {
      Zaltario.UBase.Vector3D m2 = default;
      m2.Marshall(sink, ref value.offset_);
      Zaltario.UBase.Quaternion m4 = default;
      m4.Marshall(sink, ref value.rotate_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.Transform value) {
      Zaltario.UBase.Vector3D m2 = default;
      m2.Unmarshall(source, out value.offset_);
      // The local name differs from Marshall, but the quaternion is still the second value read
      // and fills the rotation.
      Zaltario.UBase.Quaternion m5 = default;
      m5.Unmarshall(source, out value.rotate_);
    }

    public global::Zaltario.ULocation.Transform Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.Transform value;
      Unmarshall(source, out value);
      return value;
    }

  }

}
