using System;

namespace Zaltario.UBase
{
  /// <summary>
  /// Base of the library's own exceptions.
  /// </summary>
  public class ZaltarioException : Exception
  {
    public ZaltarioException(string message) : base(message) { }
  }
}
