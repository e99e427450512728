using System.IO;

namespace Zaltario.UBase
{
  /// <summary>
  /// Writes values of T to a binary stream and reads them back. Implementations are field-less
  /// structs, used through default(M).
  /// </summary>
  public interface IMarshaller<T>
  {
    void Marshall(BinaryWriter sink, T value);
    void Marshall(BinaryWriter sink, ref T value);
    void Unmarshall(BinaryReader source, out T value);
    T Unmarshall(BinaryReader source);
  }
}
