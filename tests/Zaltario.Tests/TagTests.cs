/*
 * Tests Tag parsing and printing, and TagIdWrapper ordering and stepping. Plain tags are written
 * as four dash-separated decimal groups, or as colon-separated hex while display_tag_ids_in_hex is
 * set. Namespaced tags keep their text and have no physical id. The wrapper orders and increments
 * ids within a namespace and refuses to compare across namespaces.
 */
using System;
using Xunit;
using Zaltario.ULocationIntegration;

namespace Zaltario.Tests
{
  public class TagTests
  {
    /// <summary>
    /// Fails the test unless the text parses.
    /// </summary>
    static Tag Parse(string text)
    {
      Tag tag;
      Assert.True(Tag.CreateTagFromString(text, out tag));
      return tag;
    }

    [Fact]
    public void PlainTagParsesAndPrintsInDecimalOrHex()
    {
      Tag tag = Parse("000-001-000-000");
      // The groups are weighted most significant first: 0·2^24 + 1·2^16 + 0·2^8 + 0 = 65536.
      Assert.Equal(65536UL, tag.PhysicalId);
      Assert.Equal("000-001-000-000", tag.ToString());
      // The same tag object then prints in hex, so the setting is read when ToString runs. The
      // finally block clears it so other tests print in decimal.
      Environment.SetEnvironmentVariable("display_tag_ids_in_hex", "1");
      try
      {
        Assert.Equal("00:01:00:00", tag.ToString());
        Assert.Equal(65536UL, Parse("00:01:00:00").PhysicalId);
      }
      finally
      {
        Environment.SetEnvironmentVariable("display_tag_ids_in_hex", null);
      }
      Assert.Equal(new Tag(65536), tag);
    }

    [Fact]
    public void NamespacedTagRoundTripsAndHasNoPhysicalId()
    {
      Tag tag = Parse("EPC-96::0123456789ABCDEF01234567");
      Assert.Equal("EPC-96::0123456789ABCDEF01234567", tag.ToString());
      // Reading PhysicalId of a namespaced tag throws instead of returning a number.
      Assert.Throws<Tag.NamespaceException>(() => tag.PhysicalId);
      Tag unknown;
      // An unknown namespace fails to parse and leaves the out tag nil.
      Assert.False(Tag.CreateTagFromString("XYZ::0123", out unknown));
      Assert.True(unknown.Nil());
    }

    [Fact]
    public void WrapperOrdersPlainTagsAndStepsToTheNext()
    {
      var one = new TagIdWrapper(new Tag(1));
      var two = new TagIdWrapper(new Tag(2));
      Assert.True(one < two);
      Assert.False(two < one);
      // ++ steps to the next id, which makes one equal to two.
      one++;
      Assert.Equal(2UL, one.Tag.PhysicalId);
      Assert.True(one == two);
      // Namespaced ids step as hex numbers with a carry: A to B, 3F to 40, and DEADBEEF to
      // DEADBEF0.
      foreach (var step in new[] { new[] { "EPC-96::00000000000000000000000A", "EPC-96::00000000000000000000000B" },
                                   new[] { "EPC-96::00000000000000000000003F", "EPC-96::000000000000000000000040" },
                                   new[] { "EPC-64::00000000DEADBEEF", "EPC-64::00000000DEADBEF0" } })
      {
        var tag = new TagIdWrapper(Parse(step[0]));
        var next = tag;
        // next++ leaves tag unchanged, which the comparison next > tag below depends on.
        next++;
        Assert.Equal(step[1], next.Tag.ToString());
        Assert.True(next > tag);
      }
    }

    [Fact]
    public void WrapperRefusesToOrderAcrossNamespaces()
    {
      var plain = new TagIdWrapper(new Tag(1));
      var epc = new TagIdWrapper(Parse("EPC-64::0123456789ABCDEF"));
      // CompareTo throws across namespaces, while Equals and == just answer false.
      Assert.Throws<Tag.NamespaceException>(() => plain.CompareTo(epc));
      Assert.False(plain.Equals(epc));
      Assert.False(plain == epc);
      Assert.True(plain != epc);
    }
  }
}
