/*
 * Tests that object handles narrow only into types their dynamic type derives from, keeping the
 * id, and that handles order first by type name and then by id. xUnit makes a new instance for
 * each test, so the constructor creates and disposes a URep schema before every test.
 */
using Xunit;
using Zaltario.UBase;
using Zaltario.ULocationIntegration;
using Zaltario.URep;
using Zaltario.UTagOperations;

namespace Zaltario.Tests
{
  public class ObjectHandleTests
  {
    public ObjectHandleTests()
    {
      // Constructing a URep schema publishes the model hierarchy.
      new Zaltario.URep.Update.Schema(true).Dispose();
    }

    [Fact]
    public void WidenedHandleNarrowsIntoItsBaseTypesOnly()
    {
      Model2D drawing = new Model2D(true);
      Assert.False(drawing.Nil());
      UObject widened = drawing;

      Model model = new Model();
      // Model2D derives from Model, so narrowing keeps the id, and DynamicType still names the
      // concrete type.
      model.Narrow(widened);
      Assert.Equal(drawing.Id, model.Id);
      Assert.Equal(new Symbol("URep::Model2D"), model.DynamicType);

      Transparent unrelated = new Transparent(true);
      unrelated.Narrow(widened);
      Assert.True(unrelated.Nil());
      Model2D fromModel = new Model2D();
      // A plain Model handle does not narrow into the more derived Model2D, so the target stays
      // nil.
      fromModel.Narrow(new Model(true));
      Assert.True(fromModel.Nil());
    }

    [Fact]
    public void HandlesOrderByTypeThenId()
    {
      TagType a = new TagType(true), b = new TagType(true);
      Assert.NotEqual(a.Id, b.Id);
      // Two handles of the same type order as their ids do.
      Assert.Equal(a.Id < b.Id, a < b);
      UObject tag = new Tag(1), type = a;
      Assert.True(tag.CompareTo(type) < 0);  // "ULocationIntegration::Tag" < "UTagOperations::TagType"
    }
  }
}
