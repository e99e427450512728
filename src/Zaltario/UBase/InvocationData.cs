namespace Zaltario.UBase
{
  /// <summary>
  /// What a server knows of the remote call it is serving; the server side sets the operation.
  /// </summary>
  public class InvocationData
  {
    public Symbol Operation { get; set; }
  }
}
