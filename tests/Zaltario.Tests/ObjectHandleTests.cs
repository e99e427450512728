using Xunit;
using Zaltario.UBase;
using Zaltario.ULocationIntegration;
using Zaltario.UTagOperations;

namespace Zaltario.Tests
{
  public class ObjectHandleTests
  {
    public ObjectHandleTests()
    {
      // The hierarchy as the UTagOperations schemas publish it.
      Inheritance.Assert("UTagOperations::TagType", "UBase::Object");
      Inheritance.Globalise();
    }

    [Fact]
    public void WidenedHandleNarrowsBackOnlyIntoItsOwnType()
    {
      TagType type = new TagType(true);
      Assert.False(type.Nil());
      UObject widened = type;
      Assert.Equal(new Symbol("UTagOperations::TagType"), widened.DynamicType);

      TagType back = new TagType();
      back.Narrow(widened);
      Assert.Equal(type, back);

      Tag tag = new Tag(7);
      tag.Narrow(widened);
      Assert.True(tag.Nil());
    }

    [Fact]
    public void HandlesOrderByTypeThenId()
    {
      TagType a = new TagType(true), b = new TagType(true);
      Assert.NotEqual(a.Id, b.Id);
      Assert.Equal(a.Id < b.Id, a < b);
      UObject tag = new Tag(1), type = a;
      Assert.True(tag.CompareTo(type) < 0);  // "ULocationIntegration::Tag" < "UTagOperations::TagType"
    }
  }
}
