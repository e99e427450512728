namespace Zaltario.UBase
{
  /// <summary>
  /// What every object handle shows: its identity and the type it was created as.
  /// </summary>
  public interface IObject
  {
    Id Id { get; }
    Symbol DynamicType { get; }
  }
}
