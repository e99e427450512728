using System;

namespace Zaltario.UBase
{
  /// <summary>
  /// A type or operation name such as "UBase::Object". The default Symbol is nil; symbols compare
  /// and hash by their text, ordered ordinally.
  /// </summary>
  public struct Symbol : IComparable<Symbol>, IEquatable<Symbol>
  {
    private readonly string name;

    public Symbol(string name) { this.name = name; }

    public bool IsNil { get { return name == null; } }

    public int CompareTo(Symbol other) { return string.CompareOrdinal(name, other.name); }
    public bool Equals(Symbol other) { return name == other.name; }
    public override bool Equals(object obj) { return obj is Symbol && Equals((Symbol)obj); }
    public override int GetHashCode() { return name == null ? 0 : name.GetHashCode(); }
    public override string ToString() { return name ?? ""; }

    public static bool operator ==(Symbol x, Symbol y) { return x.Equals(y); }
    public static bool operator !=(Symbol x, Symbol y) { return !x.Equals(y); }
    public static bool operator <(Symbol x, Symbol y) { return x.CompareTo(y) < 0; }
    public static bool operator >(Symbol x, Symbol y) { return x.CompareTo(y) > 0; }
  }
}
