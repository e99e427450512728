/*
 * Converts a location event to and from a binary stream as five values in a fixed order: the
 * object, the remove flag, the position, the time and the accuracy. Marshall and Unmarshall make
 * their calls in the same sequence. A field added, removed or moved in one must be matched in the
 * other, or every later value is misread.
 */
namespace TalreLio.Zaltario.ULocation {
  using global::System.IO;

  public struct LocationEvent : global::Zaltario.UBase.IMarshaller<global::Zaltario.ULocation.LocationEvent> {
    
    public void Marshall(BinaryWriter sink, global::Zaltario.ULocation.LocationEvent value) {
      Marshall(sink, ref value);
    }

    public void Marshall(BinaryWriter sink, ref global::Zaltario.ULocation.LocationEvent value) {
      TalreLio.Zaltario.UBase.UObject m2 = default;
      m2.Marshall(sink, ref value.object_);
      System.Boolean m3 = default;
      m3.Marshall(sink, ref value.remove_);
      TalreLio.Zaltario.UBase.Position m5 = default;
      m5.Marshall(sink, ref value.position_);
      TalreLio.System.DateTime m6 = default;
      m6.Marshall(sink, ref value.time_);
      TalreLio.Zaltario.ULocation.Accuracy m7 = default;
      m7.Marshall(sink, ref value.accuracy_);
    }

    public void Unmarshall(BinaryReader source, out global::Zaltario.ULocation.LocationEvent value) {
      TalreLio.Zaltario.UBase.UObject m2 = default;
      m2.Unmarshall(source, out value.object_);
      System.Boolean m3 = default;
      m3.Unmarshall(source, out value.remove_);
      TalreLio.Zaltario.UBase.Position m5 = default;
      m5.Unmarshall(source, out value.position_);
      TalreLio.System.DateTime m6 = default;
      m6.Unmarshall(source, out value.time_);
      TalreLio.Zaltario.ULocation.Accuracy m7 = default;
      m7.Unmarshall(source, out value.accuracy_);
    }

    /// <summary>
    /// Returns the event that the out overload fills; the reader is left just past the accuracy.
    /// </summary>
    public global::Zaltario.ULocation.LocationEvent Unmarshall(BinaryReader source) {
      global::Zaltario.ULocation.LocationEvent value;
      Unmarshall(source, out value);
      return value;
    }
  }

}
