/*
 * Writes a fallback object as its id followed by its dynamic type symbol, and rebuilds one from
 * those two values through its constructor.
 */
namespace TalreLio.Zaltario.ULocation {
  using global::System.IO;

  public struct FallbackObject : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.FallbackObject> {

    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.FallbackObject value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.FallbackObject value) {
      Zaltario.UBase.Id m2 = default;
      m2.Marshall(sink, value.Id);
      Zaltario.UBase.Symbol m5 = default;
      m5.Marshall(sink, value.DynamicType);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.FallbackObject value) {
      value = Unmarshall(source);
    }

    public global::Zaltario.ULocation.FallbackObject Unmarshall(BinaryReader source) {
      global::Zaltario.UBase.Id m2;
      global::Zaltario.UBase.Symbol m5;
      TalreLio.Zaltario.UBase.Id m1 = default;
      m1.Unmarshall(source, out m2);
      TalreLio.Zaltario.UBase.Symbol m4 = default;
      m4.Unmarshall(source, out m5);
      // The third constructor argument is a fixed constant that is not read from the stream, so
      // only the id and type come from the data.
      return new global::Zaltario.ULocation.FallbackObject(m2, m5, 53766315u);
    }

  }

}
