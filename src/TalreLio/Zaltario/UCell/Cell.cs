/*
 * Marshals a UCell Cell handle the same way the UObject marshaller does: its Id as 27-character
 * text, then its dynamic type through the Symbol marshaller, both read back in that order.
 */
namespace TalreLio.Zaltario.UCell {
  using global::System.IO;

  /// <summary>
  /// Marshaller for a UCell Cell handle: its Id, then its dynamic type.
  /// </summary>
  public struct Cell : global::Zaltario.UBase.IMarshaller<global::Zaltario.UCell.Cell> {
    public void Marshall(BinaryWriter sink, global::Zaltario.UCell.Cell value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref global::Zaltario.UCell.Cell value) {
      // Inside this namespace, Zaltario resolves to TalreLio.Zaltario, so these are the marshaller
      // structs, not the UBase types themselves.
      default(Zaltario.UBase.Id).Marshall(sink, value.Id);
      default(Zaltario.UBase.Symbol).Marshall(sink, value.DynamicType);
    }
    public void Unmarshall(BinaryReader source, out global::Zaltario.UCell.Cell value) { value = Unmarshall(source); }
    public global::Zaltario.UCell.Cell Unmarshall(BinaryReader source) {
      global::Zaltario.UBase.Id id = default(Zaltario.UBase.Id).Unmarshall(source);
      return new global::Zaltario.UCell.Cell(id, default(Zaltario.UBase.Symbol).Unmarshall(source), 0x033468AB);
    }
  }
}
