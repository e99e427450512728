/*
 * Converts an assertion definition to and from a binary stream as six values in a fixed order.
 * These are the symbols for assertion type, partition and cellular level, the maximum age as a
 * time span, a list of value type symbols, and the user data visibility. Unmarshall reads exactly
 * that sequence, so the two methods must change together.
 */
namespace TalreLio.Zaltario.UAssertionStore {
  using global::System.IO;

  public struct AssertionDefinition : global::Zaltario.UBase.IMarshaller<global::Zaltario.UAssertionStore.AssertionDefinition> {

    public void Marshall(BinaryWriter sink, global::Zaltario.UAssertionStore.AssertionDefinition value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.UAssertionStore.AssertionDefinition value) {
      Zaltario.UBase.Symbol m2 = default;
      m2.Marshall(sink, ref value.assertion_type_);
      Zaltario.UBase.Symbol m3 = default;
      m3.Marshall(sink, ref value.partition_);
      Zaltario.UBase.Symbol m4 = default;
      m4.Marshall(sink, ref value.cellular_level_);
      System.TimeSpan m5 = default;
      m5.Marshall(sink, ref value.maximum_age_);
      // The symbol list uses the generic list marshaller, with the symbol marshaller for each
      // element.
      System.Collections.Generic.List<global::Zaltario.UBase.Symbol, Zaltario.UBase.Symbol> m6 = default;
      m6.Marshall(sink, ref value.value_types_);
      UserDataVisible m7 = default;
      m7.Marshall(sink, ref value.user_data_visible_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.UAssertionStore.AssertionDefinition value) {
      Zaltario.UBase.Symbol m2 = default;
      m2.Unmarshall(source, out value.assertion_type_);
      Zaltario.UBase.Symbol m3 = default;
      m3.Unmarshall(source, out value.partition_);
      Zaltario.UBase.Symbol m4 = default;
      m4.Unmarshall(source, out value.cellular_level_);
      System.TimeSpan m5 = default;
      m5.Unmarshall(source, out value.maximum_age_);
      System.Collections.Generic.List<global::Zaltario.UBase.Symbol, Zaltario.UBase.Symbol> m6 = default;
      m6.Unmarshall(source, out value.value_types_);
      // The visibility goes through UserDataVisible, which reads a 32-bit integer and casts it
      // back to the enum without checking that it names a defined member.
      UserDataVisible m7 = default;
      m7.Unmarshall(source, out value.user_data_visible_);
    }

    public global::Zaltario.UAssertionStore.AssertionDefinition Unmarshall(BinaryReader source) {
      global::Zaltario.UAssertionStore.AssertionDefinition value;
      Unmarshall(source, out value);
      return value;
    }

  }

}
