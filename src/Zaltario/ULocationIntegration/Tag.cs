using System;
using System.Linq;
using System.Text;
using UNET.Configuration;

namespace Zaltario.ULocationIntegration
{
  /// <summary>
  /// Tag object.
  /// </summary>
  public struct Tag : Zaltario.UBase.IObject, 
                      System.IComparable<Tag>, 
                      System.IEquatable<Tag>, 
                      System.IFormattable
  {
    /// <summary>
    /// Tag is a value type, so a default Tag carries a default Id and a nil dynamic type; Nil()
    /// reports true for it.
    /// </summary>
    private Zaltario.UBase.Id     id;            // object identity

      /// <summary>
      /// Exception used to indicate incorrect use of tag namespaces.
      /// </summary>
    public class NamespaceException : Zaltario.UBase.ZaltarioException
    {
      public NamespaceException(String message) : base(message) { }
    };

    /// <summary>
    /// Read on every formatting call, so a change to the setting takes effect on the next ToString
    /// or IdToString.
    /// </summary>
    private static readonly ConfigParam
      hexTagIds = new ConfigParam("display_tag_ids_in_hex", "0");

    /// <summary>
    /// Return the position in a string of the first character that is not present in
    /// a reference characters string.
    /// </summary>
    /// <param name="source">The string in which to find the first not of characters.</param>
    /// <param name="chars">A string containing the list of not characters.</param>
    /// <returns>The position of the first not of character or -1 if all of the characters
    /// in the source string are in the chars string.</returns>
    private static int FindFirstNotOf(string source, string chars)
    {
      // Null or empty source has no position to report, so it counts as "all characters matched".
      if (source == null || source.Length == 0)
      {
        return -1;
      }
      // With no reference characters, every character is "not of" them, so the first one (index 0)
      // is returned.
      if (chars == null || chars.Length == 0)
      {
        return 0;
      }
      for (int i = 0; i < source.Length; ++i)
      {
        if (chars.IndexOf(source[i]) == -1)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Convert an unsigned 8-bit value to a decimal string representatation at a given offset
    /// in a character buffer.
    /// The buffer must be large enough to hold the result.
    /// </summary>
    /// <param name="v">The unsigned 8-bit value to convert.</param>
    /// <param name="buf">The buffer in which to construct the decimal string.</param>
    /// <param name="i">The index at which to write in the buffer.</param>
    private static void ByteToDecimalString(byte v, ref char[] buf, uint i)
    {
      // Always writes exactly three digits with leading zeros, e.g. 7 becomes "007" and 255
      // becomes "255".
      uint decimal_value = v;
      // as this is a very small number we do a simple division algorithm
      uint end = i + 3;
      while (end > i)
      {
        --end;
        int decimal_digit = (int)(decimal_value % 10);
        decimal_value /= 10;
        byte decimal_char = (byte)(((int)'0') + decimal_digit);
        buf[(int)end] = (char)decimal_char;
      }
    }
    
    /// <summary>
    /// Convert an unsigned 8-bit value to a hexadecimal string representatation at a given offset
    /// in a character buffer.
    /// The buffer must be large enough to hold the result.
    /// </summary>
    /// <param name="v">The unsigned 8-bit value to convert.</param>
    /// <param name="buf">The buffer in which to construct the hexadecimal string.</param>
    /// <param name="i">The index at which to write in the buffer.</param>
    private static void ByteToHexString(byte v, ref char[] buf, uint i)
    {
      // Always writes exactly two uppercase digits, e.g. 10 becomes "0A" and 255 becomes "FF".
      uint decimal_value = v;
      // as this is a very small number we do a simple division algorithm
      uint end = i + 2;
      while (end > i)
      {
        --end;
        int hex_digit = (int)(decimal_value % 16);
        decimal_value /= 16;
        byte hex_char = (hex_digit < 10)
                      ? (byte)(((int)'0') + hex_digit)
                      : (byte)(((int)'A') + hex_digit - 10);
        buf[(int)end] = (char)hex_char;
      }
    }
    
    /// <summary>
    /// Convert a 64-bit tag ID into a string.
    /// </summary>
    /// <param name="id">The tag ID.</param>
    /// <param name="separateChar">The separator to use to separate the bytes in the ID or
    /// '\0' to not separate the bytes.</param>
    /// <param name="useHex">Convert the ID into hexadecimal.</param>
    /// <returns>The returned string.</returns>
    private static string ConvertIdToString(/*in*/ ulong id,
                                            /*in*/ char separateChar,
                                            /*in*/ bool useHex)
    {
      // The mask starts at the top byte and walks down one byte per output group; mask_shift must
      // stay in step with it.
      ulong mask = 0xff00000000000000UL; // 8 bytes
      int mask_shift = 56;
      // Hex output is either all 8 bytes or, when the top 32 bits are zero, only the low 4 bytes;
      // e.g. 0x1234 gives "00:00:12:34".
      if (useHex)
      {
        ulong hex_mask = 0xffffffff00000000UL;
        if ((id & hex_mask) == 0)
        {
          mask = mask >> 32;
          mask_shift -= 32;
        }
      }
      else
      {
        // Decimal output drops leading zero bytes but always keeps at least the low 4 bytes, e.g.
        // 0x0102 gives "000-000-001-002".
        while ((id & mask) == 0 && mask_shift > 24) // i.e. not end at last byte
        {
          mask = mask >> 8;
          mask_shift -= 8;
        }
      }
      // 32 chars fits the longest case: 8 bytes of 3 digits plus 7 separators is 31, leaving room
      // for the terminator.
      char[] buf = new char[32];
      uint dest_count = 0;
      while (mask > 0)
      {
        byte src_v = (byte)((id & mask) >> mask_shift);
        mask = mask >> 8;
        mask_shift -= 8;
        if (useHex)
        {
          ByteToHexString(src_v, ref buf, dest_count);
          dest_count += 2;
        }
        else
        {
          ByteToDecimalString(src_v, ref buf, dest_count);
          dest_count += 3;
        }
        // No separator after the last byte, and none at all when separateChar is '\0'.
        if (mask > 0 && separateChar != 0)
        {
          buf[dest_count] = separateChar;
          ++dest_count;
        }
      }
      // The terminator is not part of the returned string; the length passed to new string
      // excludes it.
      buf[dest_count] = '\0';
      string retVal = new string(buf, 0, (int)dest_count);
      return retVal;
    }

    /// <summary>
    /// Convert a non-Zaltario tag ID into a string.
    /// </summary>
    /// <param name="id">The tag ID.</param>
    /// <returns>The returned string.</returns>
    private static string ConvertNamespaceIdToString(/*in*/ Zaltario.UBase.Id id)
    {
      // Only protocol 1 in the top 4 bits of word 0 is formatted here; anything else yields an
      // empty string.
      if ((id.Index(0) >> 28) != 1)
      {
        return "";
      }
      uint tagNamespace = (uint)(id.Index(0) >> 16) & 0xFF;
      StringBuilder stringBuilder = new StringBuilder();
      // The low 16 bits of word 0 plus four 32-bit words give 4 + 32 = 36 hex digits of ID data.
      stringBuilder.Append((id.Index(0) & 0xFFFF).ToString("X4"));

      for (int i = 1; i <= 4; ++i)
      {
        stringBuilder.Append(id.Index(i).ToString("X8"));
      }
      // NamespaceLength is in bits, so dividing by 4 gives hex digits, e.g. EPC-96 keeps the last
      // 24 of the 36 digits.
      uint idSizeInBytes = TagNamespaces.NamespaceLength(tagNamespace)/4;
      string remainder;
      if (stringBuilder.Length > idSizeInBytes)
      {
        remainder = stringBuilder.ToString().Substring(stringBuilder.Length - (int)(idSizeInBytes));
      }
      else
      {
        remainder = stringBuilder.ToString();
      }
      
      // An unknown namespace gives an empty prefix, so the result then starts with "::".
      return TagNamespaces.NamespacePrefix(tagNamespace) + "::" + remainder;
    }

    /// <summary>
    /// Set dynamic type, id from a tag ID.
    /// </summary>
    /// <param name="tagId">A tag ID.</param>
    /// <param name="id">Id object from Tag ID.</param>
    /// <param name="dynamicType">Dynamic type of tag id.</param>
    private static void GetDefaultIdType(/*in*/ ulong tagId, out Zaltario.UBase.Id id, out Zaltario.UBase.Symbol dynamicType)
    {
      // Zero maps to a nil Tag rather than an Id built from the string "000-000-000-000".
      if (tagId == 0)
      {
        id = new Zaltario.UBase.Id();
        dynamicType = default(Zaltario.UBase.Symbol);
        return;
      }
      id = new Zaltario.UBase.Id();
      // The Id is built from the separator-free decimal text, e.g. 1 becomes "000000000001";
      // PhysicalId parses the Id string back through StringToId.
      id.FromString(ConvertIdToString(tagId, '\0', false));
      dynamicType = static_type;
      return;
    }

    /// <summary>
    /// Set dynamic type, id from a namespace and string value id.
    /// </summary>
    /// <param name="tagNamespace">The tag namespace.</param>
    /// <param name="hexId">The hexadecimal tag ID within the namespace.</param>
    /// <param name="id">Id object from Tag ID.</param>
    /// <param name="dynamicType">Dynamic type of tag id.</param>
    private static void GetNamespaceIdType(uint tagNamespace, string hexId, out Zaltario.UBase.Id id, out Zaltario.UBase.Symbol dynamicType)
    {
      // Any non-hex character, including a separator, produces a nil Tag instead of a failure.
      if (!hexId.All((c) => ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))))
      {
        id = new Zaltario.UBase.Id();
        dynamicType = default(Zaltario.UBase.Symbol);
        return;
      }
      const int base64DigitSize = 6;

      uint protocolDataAccumulator = 0;
      int protocolDataAccumulatorBitCount = 0;

      uint netIdBits = TagNamespaces.NamespaceLength(tagNamespace);
      uint remainingNamespaceBits = netIdBits;

      StringBuilder base64Builder = new StringBuilder();
      // Hex digits are consumed from the least significant end, 4 bits each, and emitted as 6-bit
      // charset digits prepended to the front.
      for (int i = hexId.Count() - 1; i >= 0; --i)
      {
        char c = hexId[i];
        uint value = (uint)((c >= 'A') ? ((c >= 'a') ? (c - 'a') + 10 : (c - 'A') + 10) : (c - '0'));

        protocolDataAccumulator = protocolDataAccumulator | ((value & 0xf) << protocolDataAccumulatorBitCount);
        protocolDataAccumulatorBitCount += 4;
        // Stops once more bits are gathered than the namespace holds, so extra leading hex digits
        // are ignored.
        if (protocolDataAccumulatorBitCount > remainingNamespaceBits) break;
      
        while (protocolDataAccumulatorBitCount >= base64DigitSize)
        {
          uint base64Digit = protocolDataAccumulator & ((1 << base64DigitSize) - 1);
          char base64Char = Zaltario.UBase.Id.Charset()[(int)base64Digit];
          base64Builder.Insert(0, base64Char);
          protocolDataAccumulator >>= base64DigitSize;
          protocolDataAccumulatorBitCount -= base64DigitSize;
          remainingNamespaceBits -= base64DigitSize;
        }
      }
      // Flushes leftover bits as one final digit, capped by the namespace bits still unfilled.
      if (protocolDataAccumulatorBitCount > 0 && remainingNamespaceBits > 0)
      {
        uint nSignificantBits = Math.Min(base64DigitSize, remainingNamespaceBits);
        uint nMask = (((uint)1) << (int)nSignificantBits) - 1;
        uint base64Digit = (protocolDataAccumulator & nMask);
        char base64Char = Zaltario.UBase.Id.Charset()[(int)base64Digit];
        base64Builder.Insert(0, base64Char);
        remainingNamespaceBits -= nSignificantBits;
      }

      // 12 * 12 = 144 bits of payload after the three prefix characters; unfilled bits become '0'
      // padding, e.g. EPC-96 fully filled pads 48 / 6 = 8 digits.
      uint remainder = 12 * 12 - netIdBits + remainingNamespaceBits;

      string paddingString = new string('0', (int)remainder / base64DigitSize);

      // Leading "1" marks a namespaced Id, then the 12-bit namespace number as two 6-bit charset
      // digits.
      string namespaceString = "1";
      uint high = ((tagNamespace >> 6) & 0x3F);
      uint low = (tagNamespace & 0x3F);
      namespaceString += Zaltario.UBase.Id.Charset()[(int)high];
      namespaceString += Zaltario.UBase.Id.Charset()[(int)low];
      base64Builder.Insert(0, paddingString);
      base64Builder.Insert(0, namespaceString);

      Zaltario.UBase.Id volatile_id = new Zaltario.UBase.Id();
      volatile_id.FromString(base64Builder.ToString());
      id = volatile_id;
      dynamicType = static_type;
      return;
    }

    private Zaltario.UBase.Symbol         dynamic_type; // dynamic (narrowed) type

    private static Zaltario.UBase.Symbol         static_type = new Zaltario.UBase.Symbol("ULocationIntegration::Tag");

    /// <summary>
    /// Create and return a Tag object from a string.
    /// </summary>
    /// <param name="value">The string to create the tag from, can be a simple hex-type tag ID
    /// or a decimal or hex prefixed with a namespace prefix.</param>
    /// <param name="tag">The returned Tag object.</param>
    /// <returns>A boolean value indicating whether a tag object was returned.</returns>
    public static bool CreateTagFromString(string value, out Tag tag)
    {
      // Only the text before the first whitespace is parsed; anything after it is ignored.
      value = value.Trim();
      int commaPos = value.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });
      if (commaPos != -1)
      {
        value = value.Substring(0, commaPos);
      }

      // Check for namespace and if not found assume it's an Zaltario tag
      int namespacePos = value.IndexOf("::");
      if (namespacePos != -1)
      {
        string prefix = value.Substring(0, namespacePos);
        string hexId = value.Substring(namespacePos + 2);
        uint tagNamespace;
        // An unknown prefix is the only case that returns false; bad hex after a known prefix
        // still returns true with a nil Tag.
        if (!TagNamespaces.NamespaceId(prefix, out tagNamespace))
        {
          tag = new Tag();
          return false;
        }
        Zaltario.UBase.Id id;
        Zaltario.UBase.Symbol dynamicType;
        GetNamespaceIdType(tagNamespace, hexId, out id, out dynamicType);

        // Passing the cookie is required; any other value makes the constructor produce a nil Tag.
        tag = new Tag(id, dynamicType, 0x033468AB /* Tag.Cookie */);
        return true;
      }
    
      // Unparsable text gives ID 0 and therefore a nil Tag, yet still returns true.
      tag = new Tag((ulong)StringToId(value));
      return true;
    }

    /// <summary>
    /// Create and return a string from a tag ID.
    /// From the configuration the hex-type setting is used to decide the
    /// string format to use.
    /// </summary>
    /// <param name="id">The tag ID.</param>
    /// <returns>The returned string.</returns>
    public static string IdToString(/*in*/ ulong id)
    {
      char separateChar;
      bool useHex;
      // Hex output uses ':' between bytes and decimal output uses '-'; StringToId tells the two
      // formats apart by these separators.
      if (hexTagIds.ValueAsBoolean)
      {
        separateChar = ':';
        useHex = true;
      }
      else
      {
        separateChar = '-';
        useHex = false;
      }
      return ConvertIdToString(id, separateChar, useHex);
    }

    /// <summary>
    /// Create and return a string from a tag ID.
    /// From the configuration the hex-type setting is used to decide the
    /// string format to use.
    /// </summary>
    /// <param name="id">The tag ID.</param>
    /// <param name="separator">The separator character to use.</param>
    /// <returns>The returned string.</returns>
    public static string IdToString(/*in*/ ulong id, /*in*/ char separator)
    {
      return ConvertIdToString(id, separator);
    }

    /// <summary>
    /// Create and return a string from a tag ID.
    /// From the configuration the hex-type setting is used to decide the
    /// string format to use.
    /// </summary>
    /// <param name="id">The tag ID.</param>
    /// <param name="separator">The separator character to use.</param>
    /// <returns>The returned string.</returns>
    public static string ConvertIdToString(/*in*/ ulong id, /*in*/ char separator)
    {
      // The format follows the configuration, but the caller's separator is used, so output may
      // not parse back if the separator is neither '-' nor ':'.
      return ConvertIdToString(id, separator, hexTagIds.ValueAsBoolean);
    }

    /// <summary>
    /// Convert a string into a tag ID.
    /// </summary>
    /// <param name="value">The string to convert into a tag ID.</param>
    /// <returns>The returned tag ID.</returns>
    public static ulong StringToId(string value)
    {
      try
      {
        value = value.Trim();
        int commaPos = value.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });
        if (commaPos != -1)
        {
          value = value.Substring(0, commaPos);
        }
        
        // '-' means decimal bytes of 0..255 each; each group is shifted in 8 bits, so only the
        // last eight groups survive.
        if (value.IndexOf('-') != -1)
        {
          ulong retVal = 0;
          string[] split = value.Split(new char[] { '-' });
          // Note that this could handle > 8 bytes in the string and just retain the bottom 64-bits
          foreach (string hexString in split)
          {
            byte v = Convert.ToByte(hexString);
            retVal = (retVal << 8) + v;
          }
          return retVal;
        }

        // ':' means hex bytes, each 0..FF, combined the same way as the '-' form.
        if (value.IndexOf(':') != -1)
        {
          const int base16 = 16;
          ulong retVal = 0;
          string[] split = value.Split(new char[] { ':' });
          // Note that this could handle > 8 bytes in the string and just retain the bottom 64-bits
          foreach (string hexString in split)
          {
            byte v = Convert.ToByte(hexString, base16);
            retVal = (retVal << 8) + v;
          }
          return retVal;
        }
        
        // We need to worry about keeping compatibility with Location3D
        if (value.Length % 3 == 0 &&
            FindFirstNotOf(value, "0123456789") == -1)
        {
          ulong retVal = 0;
          for (int i = 0; i < value.Length; i += 3)
          {
            byte v = Convert.ToByte(value.Substring(i, 3));
            retVal = (retVal << 8) + v;
          }
          return retVal;
        }
        
        // Anything else is read as one plain hex number, so "123456" never reaches this line
        // because of the rule above.
        const int base16string = 16;
        return Convert.ToUInt64(value, base16string);
      }
      catch (FormatException) { }
      catch (System.OverflowException) { }
      // Malformed or overflowing text yields 0, which is indistinguishable from a genuine zero ID.
      return (ulong)0;
    }

    /// <summary>
    /// Convert a string into a tag ID.
    /// </summary>
    /// <param name="value">The string to convert into a tag ID.</param>
    /// <param name="id">The returned tag ID.</param>
    /// <returns>The return code from the call.  true for success.</returns>
    [Obsolete("Instead use the alternative versions which return 0 on invalid strings, or throw FormatException or OverflowException")]
    public static bool StringToId(string value, out ulong id)
    {
      if (FindFirstNotOf(value, ":-0") == -1)
      {
        if (value.IndexOf("0") == -1)
        {
          id = 0;
          return false;
        }
        id = 0;
      }
      else
      {
        id = StringToId(value);
        if (id == 0)
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Convert a string into a tag ID.
    /// </summary>
    /// <param name="value">The string to convert into a tag ID.</param>
    /// <returns>Converted tag ID.</returns>
    public static ulong ConvertStringToId(string value)
    {
      return StringToId(value);
    }

    /// <summary>
    /// Equality operator for this class.
    /// </summary>
    public static bool operator==(Tag x, Tag y) { return (x.CompareTo(y) == 0); }

    /// <summary>
    /// Inequality operator for this class.
    /// </summary>
    public static bool operator!=(Tag x, Tag y) { return (x.CompareTo(y) != 0); }

    /// <summary>
    /// Less than operator for this class.
    /// </summary>
    public static bool operator<(Tag x, Tag y)  { return (x.CompareTo(y) < 0); }

    /// <summary>
    /// Less than or equals operator for this class.
    /// </summary>
    public static bool operator<=(Tag x, Tag y) { return (x.CompareTo(y) <= 0); }

    /// <summary>
    /// Greater than operator for this class.
    /// </summary>
    public static bool operator>(Tag x, Tag y)  { return (x.CompareTo(y) > 0); }

    /// <summary>
    /// Greater than or equals operator for this class.
    /// </summary>
    public static bool operator>=(Tag x, Tag y) { return (x.CompareTo(y) >= 0); }

    /// <summary>
    /// Convert this object into an opaque handle.
    /// </summary>
    public static implicit operator Zaltario.UBase.UObject(Tag x)
    {
      // The cookie must match the value the UObject constructor expects for the conversion to keep
      // the identity.
      return new Zaltario.UBase.UObject(x.Id, x.DynamicType, 0x033468AB /* Tag.Cookie */);
    }


    /// <summary>
    /// Construct a Tag object from a database type and id.
    /// </summary>
    /// <param name="other_id">The base id for the object.</param>
    /// <param name="other_type">The other type for the object.</param>
    /// <param name="cookie">The cookie - the only valid value is 0x033468AB.
    /// Otherwise a nil object is returned.</param>
    public Tag(Zaltario.UBase.Id other_id, Zaltario.UBase.Symbol other_type, uint cookie)
    {
      // Any other cookie yields a nil Tag instead of throwing.
      if (cookie == 0x033468AB /* Tag.Cookie */)
      {
        id     = other_id;
        dynamic_type = other_type;
      }
      else
      {
        id     = new Zaltario.UBase.Id();
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }

    /// <summary>
    /// Create a tag object from a tag ID.
    /// </summary>
    /// <param name="tagId">The tag ID to create a tag from.</param>
    public Tag(/*in*/ ulong tagId)
    {
      Tag.GetDefaultIdType((ulong)tagId, out id, out dynamic_type);
    }

		/// <summary>
		/// Return the tag as a 64-bit unsigned number, which is the id without any namespacing.
		/// This will only work if TagNamespaces.IsDefaultNamespace returns true for this tag.
		/// </summary>
    public ulong PhysicalId
		{
			get
			{
				// Only plain IDs round-trip through the Id string to a 64-bit number; namespaced
				// Ids throw.
				if (!TagNamespaces.IsDefaultNamespace(this.id))
				{
          throw new NamespaceException("tag has a non-Zaltario namespace, operation only supported for Zaltario tags.");
				}
				return ConvertStringToId(this.id.ToString());
			}
    }

    /// <summary>
    /// Return the type of objects this object represents.
    /// </summary>
    public Zaltario.UBase.Symbol StaticType
    {
      get { return static_type; }
    }
    /// <summary>
    /// Return the dynamic type of this object.
    /// </summary>
    public Zaltario.UBase.Symbol DynamicType
    {
      // A nil dynamic type reports the static type, so a nil Tag still has a type for comparison
      // and hashing.
      get { if (dynamic_type.IsNil) return static_type; else return dynamic_type; }
    }
    /// <summary>
    /// Return the identity of the object.
    /// </summary>
    public Zaltario.UBase.Id Id
    {
      get { return id; }
    }
    
    /// <summary>
    /// Set this object to refer to another object.
    /// </summary>
    public void Narrow(Zaltario.UBase.IObject other)
    {
      // Narrowing to an unrelated type clears this Tag to nil instead of keeping the old value.
      if (Zaltario.UBase.Inheritance.Inherits(other.DynamicType, this.StaticType))
      {
        id           = other.Id;
        dynamic_type = other.DynamicType;
      }
      else
      {
        id           = new Zaltario.UBase.Id();
        dynamic_type = default(Zaltario.UBase.Symbol);
      }
    }
    
    /// <summary>
    /// Assign a unique identifier to this object (and dynamic type).
    /// </summary>
    public void Unique() { id.Unique(); dynamic_type = static_type; }
    /// <summary>
    /// Check whether an object is nil.
    /// </summary>
    public bool Nil() { return (dynamic_type.IsNil); }

    /// <summary>
    /// Convert the object into its string representation.
    /// </summary>
    public override string ToString()
    {
      // Namespaced tags print as "PREFIX::hex"; plain tags follow the configured decimal or hex
      // format.
      if (!TagNamespaces.IsDefaultNamespace(this.id))
      {
        return ConvertNamespaceIdToString(this.id);
      }
			else
			{
				return Tag.IdToString(PhysicalId);
			}
    }

    /// <summary>
    /// Convert the object into its string representation.
    /// </summary>
    public string ToString(string format, IFormatProvider provider) { return ToString(); }

    /// <summary>
    /// Equality test on contents.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      try {
        Tag other = (Tag)obj;
        return Equals(other);
      } catch (InvalidCastException)
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the hash code for this object.
    /// </summary>
    public override int GetHashCode()
    {
      // Hash combines the same two fields CompareTo uses, so equal Tags hash equally.
      return DynamicType.GetHashCode() * Id.GetHashCode();
    }
    
    /// <summary>
    /// Full comparison implementation.
    /// Returns 0 if other is identical to this, a negative value if this is 
    /// lexicographically smaller than other, and a positive value otherwise.
    /// </summary>
    public int CompareTo(Tag other)
    {
      // Orders by type first, then by Id.
      if (this.DynamicType != other.DynamicType)
      {
        if (this.DynamicType < other.DynamicType) return -1; else return 1;
      }
      if (this.Id != other.Id)
      { 
        if (this.Id < other.Id) return -1; else return 1;
      }
      return 0;
    }

    /// <summary>
    /// Equality test.
    /// </summary>
    public bool Equals(Tag other)
    {
      return (CompareTo(other) == 0);
    }
  };
}
