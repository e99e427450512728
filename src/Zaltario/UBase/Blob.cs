using System.Collections.Generic;

namespace Zaltario.UBase
{
  /// <summary>
  /// Opaque bytes, such as the encoded values of an assertion.
  /// </summary>
  public class Blob
  {
    public Blob(byte[] data) { Data = new List<byte>(data); }

    public List<byte> Data { get; private set; }
  }
}
