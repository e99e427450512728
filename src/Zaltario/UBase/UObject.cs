using System;

namespace Zaltario.UBase
{
  /// <summary>
  /// Opaque handle on any object ("UBase::Object"); the typed handles widen to it and narrow
  /// back from it.
  /// </summary>
  public struct UObject : IObject, IComparable<UObject>, IEquatable<UObject>, IFormattable
  {
    private Id id;
    private Symbol dynamic_type;
    private static Symbol static_type = new Symbol("UBase::Object");

    public static bool operator ==(UObject x, UObject y) { return (x.CompareTo(y) == 0); }
    public static bool operator !=(UObject x, UObject y) { return (x.CompareTo(y) != 0); }
    public static bool operator <(UObject x, UObject y) { return (x.CompareTo(y) < 0); }
    public static bool operator >(UObject x, UObject y) { return (x.CompareTo(y) > 0); }

    /// <summary>
    /// Any cookie other than 0x033468AB gives a nil handle.
    /// </summary>
    public UObject(Id other_id, Symbol other_type, uint cookie)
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

    public override string ToString() { return "[" + DynamicType.ToString() + ":" + Id.ToString() + "]"; }
    public string ToString(string format, IFormatProvider provider) { return ToString(); }
    public override bool Equals(object obj) { return obj is UObject && Equals((UObject)obj); }
    public override int GetHashCode() { return DynamicType.GetHashCode() ^ Id.GetHashCode(); }

    /// <summary>
    /// Orders by dynamic type, then by Id.
    /// </summary>
    public int CompareTo(UObject other)
    {
      if (DynamicType != other.DynamicType)
        return DynamicType < other.DynamicType ? -1 : 1;
      return Id.CompareTo(other.Id);
    }

    public bool Equals(UObject other) { return CompareTo(other) == 0; }
  }
}
