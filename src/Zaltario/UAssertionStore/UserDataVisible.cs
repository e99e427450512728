namespace Zaltario.UAssertionStore
{
  /// <summary>
  /// Whether an assertion type's data is shown to users; carried on the wire as its Int32 value.
  /// </summary>
  public enum UserDataVisible
  {
  }
}
