using System;
using System.Text;

namespace Zaltario.ULocationIntegration
{
  /// <summary>
  /// Wrapper class for comparing tag IDs without caring about the namespaces.
  /// </summary>
  public class TagIdWrapper : IComparable<TagIdWrapper>, IEquatable<TagIdWrapper>
  {
    /// <summary>
    /// Thrown from CompareTo when two tags have different namespace bits.
    /// </summary>
    private static readonly string IncompatibleNamespaceError = "operation cannot be performed on different namespace tags.";

    public Tag Tag { get; private set; }

    public TagIdWrapper(Tag tag)
    {
      Tag = tag;
    }

    /**
    * Equals operator-override.
    **/
    public static bool operator ==(TagIdWrapper x, TagIdWrapper y)
    {
      // Two nulls are equal; one null and one non-null are not.
      if (!ReferenceEquals(x, null) && !ReferenceEquals(y, null))
      {
        return x.Equals(y);
      }
      else
      {
        return (ReferenceEquals(x, null) == ReferenceEquals(y, null));
      }
    }

    /**
    * Not Equals operator-override.
    **/
    public static bool operator !=(TagIdWrapper x, TagIdWrapper y)
    {
      return !(x == y);
    }

    /**
    * Less than operator-override.
    **/
    public static bool operator <(TagIdWrapper x, TagIdWrapper y)
    {
      // Ordering operators return false when either side is null.
      if (!ReferenceEquals(x, null) && !ReferenceEquals(y, null))
      {
        return (x.CompareTo(y) < 0);
      }
      return false;
    }

    /**
    * Less than or equals operator-override.
    **/
    public static bool operator <=(TagIdWrapper x, TagIdWrapper y)
    {
      if (!ReferenceEquals(x, null) && !ReferenceEquals(y, null))
      {
        return (x.CompareTo(y) <= 0);
      }
      return false;
    }

    /**
    * Greater than operator-override.
    **/
    public static bool operator >(TagIdWrapper x, TagIdWrapper y)
    {
      if (!ReferenceEquals(x, null) && !ReferenceEquals(y, null))
      {
        return (x.CompareTo(y) > 0);
      }
      return false;
    }

    /**
    * Greater than or equals operator-override.
    **/
    public static bool operator >=(TagIdWrapper x, TagIdWrapper y)
    {
      if (!ReferenceEquals(x, null) && !ReferenceEquals(y, null))
      {
        return (x.CompareTo(y) >= 0);
      }
      return false;
    }

    /**
    * Increment operator.  Returns the next tag in the EPC-series.
    **/
    public static TagIdWrapper operator ++(TagIdWrapper tagIdWrapper)
    {
      // A nil tag is returned unchanged, as the same instance.
      if (tagIdWrapper.Tag.Nil())
      {
        return tagIdWrapper;
      }

      if (!TagNamespaces.IsDefaultNamespace(tagIdWrapper.Tag.Id))
      {
        uint idLength = TagNamespaces.NamespaceLength(TagNamespaces.GetNamespaceId(tagIdWrapper.Tag.Id));
        StringBuilder buffer = new StringBuilder(tagIdWrapper.Tag.Id.ToString());
        string charset = Zaltario.UBase.Id.Charset();
        uint tagIdBits = 0;
        // Increments the Id text as a base-charset number from the last character, carrying while
        // a digit wraps to charset[0]; it stops after the namespace's bits so the prefix is never
        // touched.
        for (int i = buffer.Length - 1; i >= 0 && tagIdBits < idLength; i--, tagIdBits += 6)
        {
          int offset = charset.IndexOf(buffer[i]);
          if (offset + 1 < charset.Length)
          {
            char c = charset[offset + 1];
            buffer[i] = c;
            break;
          }
          buffer[i] = charset[0];
        }

        Zaltario.UBase.Id bufferId = new Zaltario.UBase.Id();
        bufferId.FromString(buffer.ToString());

        return new TagIdWrapper(new Tag(bufferId, tagIdWrapper.Tag.DynamicType, 0x033468AB /* Tag.Cookie */));
      }
      else
      {
        // Plain tags step numerically; the maximum value wraps to 0, which gives a nil Tag.
        return new TagIdWrapper(new Tag((ulong)(tagIdWrapper.Tag.PhysicalId + 1)));
      }
    }

    /**
    * Full comparison implementation.
    * Returns 0 if other is identical to this, a negative value if this is
    * lexicographically smaller than other, and a positive value otherwise.
    **/
    public int CompareTo(TagIdWrapper other)
    {
      if (ReferenceEquals(other, null))
      {
        return 1;
      }
      // Nil tags sort before all others and are equal to each other.
      if (Tag.Nil() && other.Tag.Nil())
      {
        return 0;
      }
      else if (Tag.Nil())
      {
        return -1;
      }
      else if (other.Tag.Nil())
      {
        return 1;
      }

      // The 16 namespace bits include the protocol nibble, so a plain tag and a namespaced tag
      // also throw.
      if (TagNamespaces.GetNamespaceDigits(Tag.Id) != TagNamespaces.GetNamespaceDigits(other.Tag.Id))
      {
        // We don't want to assume a relative ordering between tag namespaces so when comparing
        // two non-Zaltario namespaces we throw an error.  The Zaltario 64-bit namespace is the
        // exception, though not particularly meaningful, it will convert to an int64 so be maintain the ordering the
        // same as some methods of comparing ID's.
        throw new Tag.NamespaceException(IncompatibleNamespaceError);
      }
      else if (Tag.Id != other.Tag.Id)
      {
        if (Tag.Id < other.Tag.Id) return -1; else return 1;
      }
      return 0;
    }

    /**
    * Equality test
    **/
    public bool Equals(TagIdWrapper other)
    {
      try
      {
        return (CompareTo(other) == 0);
      }
      catch (Tag.NamespaceException)
      {
        // This will be thrown when trying to compare different non-Zaltario namespace tags.
        // In this scenario it makes sense that these two objects are not equals as defined by
        // this wrapper.
        return false;
      }
    }

    /**
    * Equality test
    **/
    public override bool Equals(Object obj)
    {
      if (ReferenceEquals(obj, null) || !GetType().Equals(obj.GetType()))
      {
        return false;
      }
      // Compares Ids only, ignoring dynamic type, to match GetHashCode.
      return Tag.Id == ((TagIdWrapper)obj).Tag.Id;
    }

    /**
    * Returns the hash code for this object.
    **/
    public override int GetHashCode()
    {
      return Tag.Id.GetHashCode();
    }
  };
}
