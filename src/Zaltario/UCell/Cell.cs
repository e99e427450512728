using Zaltario.UBase;

namespace Zaltario.UCell
{
  /// <summary>
  /// Handle on a cell ("UCell::Cell"), the base type of ULocation.Cell.
  /// </summary>
  public struct Cell : IObject
  {
    private Id id;
    private Symbol dynamic_type;
    private static Symbol static_type = new Symbol("UCell::Cell");

    /// <summary>
    /// Any cookie other than 0x033468AB gives a nil Cell.
    /// </summary>
    public Cell(Id other_id, Symbol other_type, uint cookie)
    {
      if (cookie == 0x033468AB)
      {
        id = other_id;
        dynamic_type = other_type;
      }
      else
      {
        id = new Id();
        dynamic_type = default(Symbol);
      }
    }

    public Symbol StaticType { get { return static_type; } }
    public Symbol DynamicType { get { if (dynamic_type.IsNil) return static_type; else return dynamic_type; } }
    public Id Id { get { return id; } }
  }
}
