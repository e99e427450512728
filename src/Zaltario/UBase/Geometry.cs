namespace Zaltario.UBase
{
  /// <summary>
  /// A location in space, as carried by location events and rows.
  /// </summary>
  public struct Position
  {
  }

  /// <summary>
  /// A rotation, as carried by a ULocation transform.
  /// </summary>
  public struct Quaternion
  {
  }

  public struct Vector2D
  {
    public double X { get; set; }
    public double Y { get; set; }

    public Vector2D(double x, double y) { X = x; Y = y; }
  }

  public struct Vector3D
  {
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }

    public Vector3D(double x, double y, double z) { X = x; Y = y; Z = z; }
  }

  /// <summary>
  /// A line segment between two points.
  /// </summary>
  public struct Line
  {
    private Vector2D p1, p2;

    public Line(Vector2D p1, Vector2D p2) { this.p1 = p1; this.p2 = p2; }

    // Sign of the turn a -> b -> c: 1 anticlockwise, -1 clockwise, 0 collinear.
    private static int Turn(Vector2D a, Vector2D b, Vector2D c)
    {
      double cross = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
      return cross > 0 ? 1 : cross < 0 ? -1 : 0;
    }

    // Whether c, collinear with segment a-b, lies within its box.
    private static bool Within(Vector2D a, Vector2D b, Vector2D c)
    {
      return System.Math.Min(a.X, b.X) <= c.X && c.X <= System.Math.Max(a.X, b.X)
          && System.Math.Min(a.Y, b.Y) <= c.Y && c.Y <= System.Math.Max(a.Y, b.Y);
    }

    /// <summary>
    /// Whether the two segments share a point, touching ends and collinear overlaps included.
    /// </summary>
    public bool Intersects(Line other)
    {
      int t1 = Turn(p1, p2, other.p1), t2 = Turn(p1, p2, other.p2);
      int t3 = Turn(other.p1, other.p2, p1), t4 = Turn(other.p1, other.p2, p2);
      if (t1 != t2 && t3 != t4)
        return true;
      return (t1 == 0 && Within(p1, p2, other.p1)) || (t2 == 0 && Within(p1, p2, other.p2))
          || (t3 == 0 && Within(other.p1, other.p2, p1)) || (t4 == 0 && Within(other.p1, other.p2, p2));
    }
  }
}
