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

  /// <summary>
  /// A remote operation could not be called: the schema is not connected, or no reply came.
  /// </summary>
  public class ClientException : ZaltarioException
  {
    public ClientException(string message, string service) : base(service + ": " + message) { }
  }

  /// <summary>
  /// A service implementation threw while serving a remote operation; the inner exception says why.
  /// </summary>
  public class UpcallException : Exception
  {
    public UpcallException(string message, Exception inner) : base(message, inner) { }
  }
}
