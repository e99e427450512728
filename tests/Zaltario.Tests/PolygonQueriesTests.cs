/*
 * Checks PolygonQueries on small hand-made shapes: the overlap area of a polygon with an
 * axis-aligned box, the overlap volume of a prism with a box, point containment, bounds, and
 * polygon-to-polygon intersection. Poly builds each shape from a flat list of coordinates, and
 * UnitSquare is shared by several tests.
 */
using System.Collections.Generic;
using Xunit;
using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.Tests
{
  public class PolygonQueriesTests
  {
    /// <summary>
    /// Numbers are read in pairs as xy[i], xy[i + 1], so the list must have an even length.
    /// </summary>
    static List<Vector2D> Poly(params double[] xy)
    {
      var pts = new List<Vector2D>();
      for (int i = 0; i < xy.Length; i += 2)
        pts.Add(new Vector2D(xy[i], xy[i + 1]));
      return pts;
    }

    /// <summary>
    /// Vertices in order (0,0), (1,0), (1,1), (0,1).
    /// </summary>
    static readonly List<Vector2D> UnitSquare = Poly(0, 0, 1, 0, 1, 1, 0, 1);

    [Fact]
    public void SquareAndBoxOverlapByAQuarter()
    {
      double area;
      // The box from (0.5,0.5) to (2,2) overlaps the square in [0.5,1]×[0.5,1], so the area is 0.5
      // × 0.5 = 0.25.
      Assert.True(PolygonQueries.Intersects(UnitSquare, new Vector2D(0.5, 0.5), new Vector2D(2, 2), out area));
      Assert.Equal(0.25, area, 9);
      // The shared square still has four vertices, so Intersects left the list it read unchanged.
      Assert.Equal(4, UnitSquare.Count);
    }

    [Fact]
    public void DisjointOrTouchingBoxesDoNotIntersect()
    {
      Assert.False(PolygonQueries.Intersects(UnitSquare, new Vector2D(2, 2), new Vector2D(3, 3)));
      // This box touches the square only along the edge x = 1. Contact with zero area counts as no
      // intersection.
      Assert.False(PolygonQueries.Intersects(UnitSquare, new Vector2D(1, 0), new Vector2D(2, 1)));
    }

    [Fact]
    public void PrismVolumeUsesTheOverlappingHeight()
    {
      var prism = new PolygonalPrism { polygon_ = UnitSquare, zmin_ = 0, zmax_ = 2 };
      double volume;
      // The footprints overlap by 0.25 and the heights overlap in [1,2], so the volume is 0.25 × 1
      // = 0.25.
      Assert.True(PolygonQueries.Intersects(prism, new Vector3D(0.5, 0.5, 1), new Vector3D(2, 2, 5), out volume));
      Assert.Equal(0.25, volume, 9);
      // The box's heights 3 to 4 lie above zmax 2, so there is no intersection even though the
      // footprints coincide.
      Assert.False(PolygonQueries.Intersects(prism, new Vector3D(0, 0, 3), new Vector3D(1, 1, 4)));
      // A point at exactly z = zmax counts as inside; z = 2.5 is above the prism.
      Assert.True(PolygonQueries.Contains(prism, new Vector3D(0.5, 0.5, 2)));
      Assert.False(PolygonQueries.Contains(prism, new Vector3D(0.5, 0.5, 2.5)));
    }

    [Fact]
    public void ContainsUsesEvenOddRule()
    {
      // An L shape: the 2×2 square with the top-right quarter [1,2]×[1,2] removed. (0.5,1.5) lies
      // in the left arm and (1.5,1.5) lies in the notch.
      var l = Poly(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2);
      Assert.True(PolygonQueries.Contains(l, new Vector2D(0.5, 1.5)));
      Assert.False(PolygonQueries.Contains(l, new Vector2D(1.5, 1.5)));
    }

    [Fact]
    public void BoundsCoverNegativeCoordinates()
    {
      Vector2D min, max;
      // The minimum takes the smallest x and the smallest y separately, giving (-1,-4), which is
      // not a vertex of the triangle.
      PolygonQueries.GetBounds(Poly(-1, 2, 3, -4, 0, 0), out min, out max);
      Assert.Equal(new Vector2D(-1, -4), min);
      Assert.Equal(new Vector2D(3, 2), max);
      Vector3D min3, max3;
      // A prism's x and y bounds come from its polygon, and its z bounds come from zmin_ and
      // zmax_.
      PolygonQueries.GetBounds(new PolygonalPrism { polygon_ = UnitSquare, zmin_ = -1, zmax_ = 4 }, out min3, out max3);
      Assert.Equal(new Vector3D(0, 0, -1), min3);
      Assert.Equal(new Vector3D(1, 1, 4), max3);
    }

    [Fact]
    public void PolygonsThatCrossWithNoVertexInsideIntersect()
    {
      // Two crossing bars: wide spans x 0..3 and y 1..2, tall spans x 1..2 and y 0..3. Neither has
      // a vertex inside the other, so only edge crossings can detect the overlap.
      var wide = Poly(0, 1, 3, 1, 3, 2, 0, 2);
      var tall = Poly(1, 0, 2, 0, 2, 3, 1, 3);
      Assert.True(PolygonQueries.PolygonsIntersect(wide, tall));
      // The triangle's vertex (0.5,0.5) lies inside the square.
      Assert.True(PolygonQueries.PolygonsIntersect(UnitSquare, Poly(0.5, 0.5, 3, 0.5, 3, 3)));
      // Every vertex of the second triangle has x + y of 2.6 or more, so it lies just beyond the
      // first triangle's hypotenuse x + y = 2.
      Assert.False(PolygonQueries.PolygonsIntersect(Poly(0, 0, 2, 0, 0, 2), Poly(2, 2, 1.5, 1.1, 1.1, 1.5)));
      Assert.False(PolygonQueries.PolygonsIntersect(UnitSquare, Poly(5, 5, 6, 5, 6, 6)));
    }
  }
}
