/*
 * Serializes asset details for object locations: the translated name, then the type symbol, then
 * the list of object locations. The list goes through a generic list marshaller parameterized with
 * the ObjectLocation marshaller, so each element uses the three-field layout defined there.
 * Unmarshall reads the three parts in the same order Marshall writes them.
 */
namespace TalreLio.Zaltario.Aggregation.Aggregated {
  using global::System.IO;

  public struct ObjectLocationsAssetDetails : global::Zaltario.UBase.IMarshaller<global::Zaltario.Aggregation.Aggregated.ObjectLocationsAssetDetails> {
    
    public void Marshall(BinaryWriter sink, global::Zaltario.Aggregation.Aggregated.ObjectLocationsAssetDetails value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.Aggregation.Aggregated.ObjectLocationsAssetDetails value) {
      System.String m2 = default;
      m2.Marshall(sink, ref value.translated_name_);
      Zaltario.UBase.Symbol m3 = default;
      m3.Marshall(sink, ref value.type_);
      // The second type argument picks the per-element marshaller, so changing ObjectLocation's
      // layout also changes this record's layout.
      System.Collections.Generic.List<global::Zaltario.Aggregation.Aggregated.ObjectLocation, ObjectLocation> m4 = default;
      m4.Marshall(sink, ref value.object_locations_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.Aggregation.Aggregated.ObjectLocationsAssetDetails value) {
      System.String m2 = default;
      m2.Unmarshall(source, out value.translated_name_);
      Zaltario.UBase.Symbol m3 = default;
      m3.Unmarshall(source, out value.type_);
      System.Collections.Generic.List<global::Zaltario.Aggregation.Aggregated.ObjectLocation, ObjectLocation> m4 = default;
      m4.Unmarshall(source, out value.object_locations_);
    }

    public global::Zaltario.Aggregation.Aggregated.ObjectLocationsAssetDetails Unmarshall(BinaryReader source) {
      global::Zaltario.Aggregation.Aggregated.ObjectLocationsAssetDetails value;
      Unmarshall(source, out value);
      return value;
    }

  }

}
