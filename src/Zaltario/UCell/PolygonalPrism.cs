using Zaltario.UBase;

namespace Zaltario.UCell
{
  /// <summary>
  /// A cell's extent: a polygon in the XY plane raised from zmin_ to zmax_.
  /// </summary>
  public struct PolygonalPrism
  {
    public double zmin_;
    public double zmax_;
    public System.Collections.Generic.List<Vector2D> polygon_;
  }
}
