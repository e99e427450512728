// Marshallers of the BCL's collections: a count (-1 for null), then the elements through M.
namespace TalreLio.System.Collections.Generic {
  using global::System.IO;
  using Generic = global::System.Collections.Generic;
  using UBase = global::Zaltario.UBase;

  /// <summary>
  /// Shared wire form of every collection marshaller here and of the UBase DictionaryMarshaller.
  /// </summary>
  internal static class Elements {
    internal static void Marshall<T, M>(BinaryWriter sink, Generic.ICollection<T> value) where M : struct, UBase.IMarshaller<T> {
      // A null collection writes -1 and no elements, while an empty one writes 0, so the reader
      // can tell them apart.
      sink.Write(value == null ? -1 : value.Count);
      // Elements go out in the collection's enumeration order, which for SortedSet and
      // SortedDictionary is sorted order.
      if (value != null)
        foreach (T item in value)
          default(M).Marshall(sink, item);
    }

    internal static C Unmarshall<C, T, M>(BinaryReader source) where C : Generic.ICollection<T>, new() where M : struct, UBase.IMarshaller<T> {
      int count = source.ReadInt32();
      // Any negative count yields default(C), which is null for these class collections.
      if (count < 0)
        return default(C);
      C value = new C();
      // Add goes through ICollection<T>: on a SortedSet a repeated element is dropped, while on a
      // dictionary a repeated key throws ArgumentException.
      for (int i = 0; i < count; ++i)
        value.Add(default(M).Unmarshall(source));
      return value;
    }
  }

  /// <summary>
  /// A dictionary entry: the key through KM, then the value through VM.
  /// </summary>
  internal struct KeyValuePair<K, KM, V, VM> : UBase.IMarshaller<Generic.KeyValuePair<K, V>>
      where KM : struct, UBase.IMarshaller<K> where VM : struct, UBase.IMarshaller<V> {
    public void Marshall(BinaryWriter sink, Generic.KeyValuePair<K, V> value) { Marshall(sink, ref value); }
    /// <summary>
    /// The key goes out, then the value, with nothing between them, so the reader must use the same
    /// KM and VM in the same order.
    /// </summary>
    public void Marshall(BinaryWriter sink, ref Generic.KeyValuePair<K, V> value) {
      default(KM).Marshall(sink, value.Key);
      default(VM).Marshall(sink, value.Value);
    }
    public void Unmarshall(BinaryReader source, out Generic.KeyValuePair<K, V> value) { value = Unmarshall(source); }
    public Generic.KeyValuePair<K, V> Unmarshall(BinaryReader source) {
      // The key is read into a local so its bytes are consumed before the value's.
      K key = default(KM).Unmarshall(source);
      return new Generic.KeyValuePair<K, V>(key, default(VM).Unmarshall(source));
    }
  }

  /// <summary>
  /// A List's wire form is exactly that of Elements: an Int32 count, then each item through M. For
  /// example, a list of the ints 5 and 7 takes 4 + 4 + 4 = 12 bytes.
  /// </summary>
  public struct List<T, M> : UBase.IMarshaller<Generic.List<T>> where M : struct, UBase.IMarshaller<T> {
    public void Marshall(BinaryWriter sink, Generic.List<T> value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref Generic.List<T> value) { Elements.Marshall<T, M>(sink, value); }
    public void Unmarshall(BinaryReader source, out Generic.List<T> value) { value = Unmarshall(source); }
    public Generic.List<T> Unmarshall(BinaryReader source) { return Elements.Unmarshall<Generic.List<T>, T, M>(source); }
  }

  public struct SortedSet<T, M> : UBase.IMarshaller<Generic.SortedSet<T>> where M : struct, UBase.IMarshaller<T> {
    public void Marshall(BinaryWriter sink, Generic.SortedSet<T> value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref Generic.SortedSet<T> value) { Elements.Marshall<T, M>(sink, value); }
    public void Unmarshall(BinaryReader source, out Generic.SortedSet<T> value) { value = Unmarshall(source); }
    public Generic.SortedSet<T> Unmarshall(BinaryReader source) { return Elements.Unmarshall<Generic.SortedSet<T>, T, M>(source); }
  }

  public struct SortedDictionary<K, KM, V, VM> : UBase.IMarshaller<Generic.SortedDictionary<K, V>>
      where KM : struct, UBase.IMarshaller<K> where VM : struct, UBase.IMarshaller<V> {
    public void Marshall(BinaryWriter sink, Generic.SortedDictionary<K, V> value) { Marshall(sink, ref value); }
    public void Marshall(BinaryWriter sink, ref Generic.SortedDictionary<K, V> value) {
      // Each entry goes through the KeyValuePair marshaller above, so an entry costs the key's
      // bytes plus the value's, after the shared Int32 count.
      Elements.Marshall<Generic.KeyValuePair<K, V>, KeyValuePair<K, KM, V, VM>>(sink, value);
    }
    public void Unmarshall(BinaryReader source, out Generic.SortedDictionary<K, V> value) { value = Unmarshall(source); }
    public Generic.SortedDictionary<K, V> Unmarshall(BinaryReader source) {
      return Elements.Unmarshall<Generic.SortedDictionary<K, V>, Generic.KeyValuePair<K, V>, KeyValuePair<K, KM, V, VM>>(source);
    }
  }
}
