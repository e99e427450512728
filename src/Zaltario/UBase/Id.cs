using System;

namespace Zaltario.UBase
{
  /// <summary>
  /// A 160-bit object identity held as five 32-bit words, Index(0) the most significant. Its text
  /// form is 27 digits base 64 over Charset(), most significant first; a default Id is nil.
  /// </summary>
  public struct Id : IComparable<Id>, IEquatable<Id>
  {
    private const int Digits = 27;
    private const string charset = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+_";

    private uint w0, w1, w2, w3, w4;

    /// <summary>
    /// A fresh unique Id when unique is true, else a nil one.
    /// </summary>
    public Id(bool unique)
    {
      w0 = w1 = w2 = w3 = w4 = 0;
      if (unique)
        Unique();
    }

    /// <summary>
    /// The 64 digit characters of the text form; digit value is the position in this string.
    /// </summary>
    public static string Charset() { return charset; }

    /// <summary>
    /// Word i of the identity, 0 the most significant.
    /// </summary>
    public uint Index(int i)
    {
      switch (i)
      {
        case 0: return w0;
        case 1: return w1;
        case 2: return w2;
        case 3: return w3;
        case 4: return w4;
        default: throw new ArgumentOutOfRangeException("i");
      }
    }

    private void SetIndex(int i, uint value)
    {
      switch (i)
      {
        case 0: w0 = value; break;
        case 1: w1 = value; break;
        case 2: w2 = value; break;
        case 3: w3 = value; break;
        default: w4 = value; break;
      }
    }

    /// <summary>
    /// Replace this Id with a fresh random one; word 0 stays 0, so its protocol nibble is 0.
    /// </summary>
    public void Unique()
    {
      byte[] b = Guid.NewGuid().ToByteArray();
      w0 = 0;
      for (int i = 1; i <= 4; ++i)
        SetIndex(i, BitConverter.ToUInt32(b, (i - 1) * 4));
    }

    public bool IsNil() { return (w0 | w1 | w2 | w3 | w4) == 0; }

    // Bit k of the number, 0 the least significant; bits past 159 read as 0.
    private uint Bit(int k) { return k >= 160 ? 0 : (Index(4 - k / 32) >> (k % 32)) & 1; }

    /// <summary>
    /// Read the text form right-aligned: a shorter text has leading zero digits, and digits above
    /// the 160 bits are dropped. Throws FormatException on a character outside Charset().
    /// </summary>
    public void FromString(string s)
    {
      w0 = w1 = w2 = w3 = w4 = 0;
      for (int d = 0; d < s.Length; ++d)
      {
        int v = charset.IndexOf(s[s.Length - 1 - d]);
        if (v < 0)
          throw new FormatException("invalid Id character in " + s);
        for (int b = 0; b < 6 && d * 6 + b < 160; ++b)
        {
          int k = d * 6 + b, w = 4 - k / 32;
          SetIndex(w, Index(w) | (uint)((v >> b) & 1) << (k % 32));
        }
      }
    }

    public override string ToString()
    {
      char[] text = new char[Digits];
      for (int d = 0; d < Digits; ++d)
      {
        uint v = 0;
        for (int b = 0; b < 6; ++b)
          v |= Bit(d * 6 + b) << b;
        text[Digits - 1 - d] = charset[(int)v];
      }
      return new string(text);
    }

    public int CompareTo(Id other)
    {
      for (int i = 0; i < 5; ++i)
        if (Index(i) != other.Index(i))
          return Index(i) < other.Index(i) ? -1 : 1;
      return 0;
    }

    public bool Equals(Id other) { return CompareTo(other) == 0; }
    public override bool Equals(object obj) { return obj is Id && Equals((Id)obj); }
    public override int GetHashCode() { return HashCode.Combine(w0, w1, w2, w3, w4); }

    public static bool operator ==(Id x, Id y) { return x.CompareTo(y) == 0; }
    public static bool operator !=(Id x, Id y) { return x.CompareTo(y) != 0; }
    public static bool operator <(Id x, Id y) { return x.CompareTo(y) < 0; }
    public static bool operator >(Id x, Id y) { return x.CompareTo(y) > 0; }
  }
}
