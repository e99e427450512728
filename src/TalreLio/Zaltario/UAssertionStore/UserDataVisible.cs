/*
 * Stores the user data visibility enum as a 32-bit integer and reads it back with a cast.
 */
namespace TalreLio.Zaltario.UAssertionStore {
  using global::System.IO;

  public struct UserDataVisible : global::Zaltario.UBase.IMarshaller<global::Zaltario.UAssertionStore.UserDataVisible> {

    public void Marshall(BinaryWriter sink, global::Zaltario.UAssertionStore.UserDataVisible value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.UAssertionStore.UserDataVisible value) {
      System.Int32 m2 = default;
      m2.Marshall(sink, (int)value);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.UAssertionStore.UserDataVisible value) {
      value = Unmarshall(source);
    }

    public global::Zaltario.UAssertionStore.UserDataVisible Unmarshall(BinaryReader source) {
      System.Int32 m2 = default;
      // The enum cast does not validate, so an integer outside the defined members comes back
      // unchanged as that number.
      return (global::Zaltario.UAssertionStore.UserDataVisible)m2.Unmarshall(source);
    }

  }

}
