using System.Collections.Generic;
using System.IO;
using TalreLio.System.Collections.Generic;

namespace Zaltario.UBase
{
  /// <summary>
  /// Marshaller of a whole table's rows by row id: like TalreLio's SortedDictionary marshaller, a
  /// count, then each key through KM and its value through VM.
  /// </summary>
  public struct DictionaryMarshaller<K, KM, V, VM> : IMarshaller<Dictionary<K, V>>
    where KM : struct, IMarshaller<K>
    where VM : struct, IMarshaller<V>
  {
    // The marshallers are field-less, so those handed in here work as their defaults do.
    public DictionaryMarshaller(KM keyMarshaller, VM valueMarshaller) { }

    public void Marshall(BinaryWriter sink, Dictionary<K, V> value) { Marshall(sink, ref value); }

    public void Marshall(BinaryWriter sink, ref Dictionary<K, V> value)
    {
      Elements.Marshall<KeyValuePair<K, V>, KeyValuePair<K, KM, V, VM>>(sink, value);
    }

    public void Unmarshall(BinaryReader source, out Dictionary<K, V> value) { value = Unmarshall(source); }

    public Dictionary<K, V> Unmarshall(BinaryReader source)
    {
      return Elements.Unmarshall<Dictionary<K, V>, KeyValuePair<K, V>, KeyValuePair<K, KM, V, VM>>(source);
    }
  }
}
