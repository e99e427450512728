/*
 * Writes and reads an assertion row as its type symbol, the object it concerns, its timestamp and
 * a blob of values, in that order. The values travel as one opaque blob, and this marshaller does
 * not look inside it.
 */
namespace TalreLio.Zaltario.UAssertionStore {
  using global::System.IO;

  public struct AssertionRow : global::Zaltario.UBase.IMarshaller<global::Zaltario.UAssertionStore.AssertionRow> {

    public void Marshall(BinaryWriter sink, global::Zaltario.UAssertionStore.AssertionRow value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.UAssertionStore.AssertionRow value) {
      Zaltario.UBase.Symbol m2 = default;
      m2.Marshall(sink, ref value.assertion_type_);
      Zaltario.UBase.UObject m3 = default;
      m3.Marshall(sink, ref value.where_);
      System.DateTime m4 = default;
      m4.Marshall(sink, ref value.when_);
      Zaltario.UBase.Blob m5 = default;
      m5.Marshall(sink, ref value.values_);
    }

    /// <summary>
    /// Each field is filled through out in write order; reading them in any other order would shift
    /// every later value.
    /// </summary>
    public void Unmarshall(BinaryReader source, out global::Zaltario.UAssertionStore.AssertionRow value) {
      Zaltario.UBase.Symbol m2 = default;
      m2.Unmarshall(source, out value.assertion_type_);
      Zaltario.UBase.UObject m3 = default;
      m3.Unmarshall(source, out value.where_);
      System.DateTime m4 = default;
      m4.Unmarshall(source, out value.when_);
      Zaltario.UBase.Blob m5 = default;
      m5.Unmarshall(source, out value.values_);
    }

    public global::Zaltario.UAssertionStore.AssertionRow Unmarshall(BinaryReader source) {
      global::Zaltario.UAssertionStore.AssertionRow value;
      Unmarshall(source, out value);
      return value;
    }

  }

}
