using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaltario.ULocationIntegration
{
  internal class TagNamespaces
  {
    private struct NamespaceDetails
    {
      public uint TagNamespace { get; private set; }
      public String Prefix { get; private set; }
      public uint IdLength { get; private set; }

      public NamespaceDetails(uint tagNamespace, String prefix, uint idLength)
      {
        TagNamespace = tagNamespace;
        Prefix = prefix;
        IdLength = idLength;
      }
    }

    /// <summary>
    /// Namespace numbers must fit in 8 bits for GetNamespaceId, and lengths are in bits, multiples
    /// of 4.
    /// </summary>
    private static readonly IEnumerable<NamespaceDetails> namespaceDetails = new List<NamespaceDetails>
    {
      new NamespaceDetails(0x01, "EPC-64", 64),
      new NamespaceDetails(0x02, "EPC-96", 96),
      new NamespaceDetails(0x03, "EPC-128", 128),
    };

    public static bool IsDefaultNamespace(Zaltario.UBase.Id id)
    {
      // Protocol 0 in the top nibble of word 0 marks a plain Zaltario tag; the namespaced form
      // uses 1.
      return (GetNamespaceProtocol(id) == 0);
    }

    public static uint GetNamespaceProtocol(Zaltario.UBase.Id id)
    {
      return (id.Index(0) >> 28);
    }

    public static uint GetNamespaceId(Zaltario.UBase.Id id)
    {
      return ((id.Index(0) >> 16) & 0xFF);
    }

    public static uint GetNamespaceDigits(Zaltario.UBase.Id id)
    {
      // Covers protocol and namespace together, so two tags compare as compatible only if both
      // match.
      return ((id.Index(0) >> 16) & 0xFFFF);
    }

    /**
    * Returns the namespace id prefix for the given tag namespace sequence.
    **/
    public static String NamespacePrefix(uint tagNamespace)
    {
      foreach (var namespaceDetail in namespaceDetails)
      {
        if (namespaceDetail.TagNamespace == tagNamespace) return namespaceDetail.Prefix;
      }
      // Unknown namespaces give an empty prefix and zero length rather than throwing.
      return "";
    }

    /**
    * Returns the number of bits the given namespace tag id is.
    **/
    public static uint NamespaceLength(uint tagNamespace)
    {
      foreach (var namespaceDetail in namespaceDetails)
      {
        if (namespaceDetail.TagNamespace == tagNamespace) return namespaceDetail.IdLength;
      }
      return 0;
    }

    /**
    * Returns the numeric tag namespace from the given tag prefix.
    **/
    public static bool NamespaceId(String namespacePrefix, out uint tagNamespace)
    {
      foreach (var namespaceDetail in namespaceDetails)
      {
        if (namespaceDetail.Prefix == namespacePrefix)
        {
          tagNamespace = namespaceDetail.TagNamespace;
          return true;
        }
      }
      tagNamespace = 0;
      return false;
    }
  }
}
