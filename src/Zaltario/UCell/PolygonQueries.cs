using System;
using System.Collections.Generic;


///\addtogroup support_code
///@{
namespace Zaltario.UCell
{
    using Zaltario.UBase;
    
    /// Queries relating to polygonal regions
    public static class PolygonQueries
    {
        /// Compute twice the area of a polygon using the 'shoelace algorithm'. This
        /// returns twice the area as this can be done using integer multiplication
        /// only. [The area of a convex polygon could be computed using just integer
        /// operations (i.e. truncating the resulting coordinates of intersections).
        /// However, when using non-convex polygons, the ordering of the vertexes is
        /// altered by the computation leading to the area being incorrectly reported
        /// as zero.] This returns the
        /// absolute value of twice the area of the polygon.
        public static double TwiceArea(List<Vector2D> pts)
        {
            double area = 0;
            int n = pts.Count;
            // last starts at the final vertex, so the edge that closes the polygon (last to first)
            // is included.
            int last = n - 1;
            for (int ii = 0; ii < n; ++ii)
            {
                // Cross product of consecutive vertices. For example, the unit square
                // (0,0),(1,0),(1,1),(0,1) sums to 2, twice its area of 1.
                double x = pts[ii].X * pts[last].Y - pts[last].X * pts[ii].Y;
                area += x;
                last = ii;
            }
            // Clockwise order gives a negative sum, so the absolute value makes the result
            // independent of winding. Fewer than 3 points gives 0.
            return Math.Abs(area);
        }

        /// <summary>
        /// One side of an axis-aligned clip box, used by Clip; Intersection is called only when the
        /// two points lie on opposite sides.
        /// </summary>
        private interface IEdge
        {
          bool Inside(Vector2D p);
          Vector2D Intersection(Vector2D p1, Vector2D p2);
        }
        
        private class MinimumXEdge : IEdge
        {
            double x;

            public MinimumXEdge(double x)
            {
                this.x = x;
            }

            public bool Inside(Vector2D p)
            {
                // A strict comparison, so points exactly on the boundary count as outside.
                return p.X > x;
            }

            public Vector2D Intersection(Vector2D p1, Vector2D p2)
            {
                // The edge crosses this vertical line, so p1.X and p2.X differ and the division by
                // their difference is nonzero.
                double gradient = (p2.Y - p1.Y) / (p2.X - p1.X);
                return new Vector2D(x, gradient * (x - p1.X) + p1.Y);
            }
        }

        private class MaximumXEdge : IEdge
        {
            double x;

            public MaximumXEdge(double x)
            {
                this.x = x;
            }

            public bool Inside(Vector2D p)
            {
                return p.X < x;
            }

            public Vector2D Intersection(Vector2D p1, Vector2D p2)
            {
                double gradient = (p2.Y - p1.Y) / (p2.X - p1.X);
                return new Vector2D(x, gradient * (x - p1.X) + p1.Y);
            }
        }

        private class MinimumYEdge : IEdge
        {
            double y;

            public MinimumYEdge(double y)
            {
                this.y = y;
            }

            public bool Inside(Vector2D p)
            {
                return p.Y > y;
            }

            public Vector2D Intersection(Vector2D p1, Vector2D p2)
            {
                double gradient = (p2.Y - p1.Y) / (p2.X - p1.X);
                // x is found by inverting the gradient. For a vertical edge the gradient is
                // infinite, (y - p1.Y)/gradient is 0, and x stays p1.X. For a horizontal edge,
                // which cannot cross y, the gradient is 0.
                return new Vector2D(p1.X + (y - p1.Y) / gradient, y);
            }
        }

        private class MaximumYEdge : IEdge
        {
            double y;

            public MaximumYEdge(double y)
            {
                this.y = y;
            }

            public bool Inside(Vector2D p)
            {
                return p.Y < y;
            }

            public Vector2D Intersection(Vector2D p1, Vector2D p2)
            {
                double gradient = (p2.Y - p1.Y) / (p2.X - p1.X);
                return new Vector2D(p1.X + (y - p1.Y) / gradient, y);
            }
        }
        
        /// <summary>
        /// One pass of Sutherland-Hodgman clipping against a single edge. pts is replaced by a new
        /// list, so the caller's list is never modified.
        /// </summary>
        private static void Clip<Edge>(Edge e, ref List<Vector2D> pts)
            where Edge: IEdge
        {
            List<Vector2D> clipped = new List<Vector2D>();
            int n, ii;
            int last;
            n = pts.Count;
            // Each input vertex adds at most two output points; n + 2 is a capacity hint only.
            clipped.Capacity = n + 2;
            last = n - 1;
            for (ii = 0; ii < n; ++ii)
            {
                  Vector2D v1 = pts[last];
                  Vector2D v2 = pts[ii];
                  bool in1 = e.Inside(v1);
                  bool in2 = e.Inside(v2);
                  if (in1 && in2)
                  {
                      clipped.Add(v2);
                  }
                  else if (in1 || in2)
                  {
                      // The edge crosses the boundary: the crossing point is always added,
                      // followed by v2 when the edge enters the inside.
                      Vector2D isect = e.Intersection (v1, v2);
                      clipped.Add(isect);
                      if (in2)
                      {
                          clipped.Add(v2);
                      }
                  }
                  // neither in
                  last = ii;
            }
            pts = clipped;
        }

        /// Compute whether a polygon intersects with an axis-aligned box defined by
        /// two 2-D points. Also computes the intersection area (which will be zero
        /// if there is no intersection.)
        public static bool Intersects(List<Vector2D> poly, Vector2D clipMin, Vector2D clipMax, out double area)
        {
            // Refers to the same list as poly; only Clip's reassignment keeps poly itself
            // unchanged.
            List<Vector2D> pts = poly;  // working copy of the polygon
            
            // Clipping against the four sides in turn yields the convex box intersection; an empty
            // result means no overlap.
            Clip(new MinimumXEdge(clipMin.X), ref pts);
            Clip(new MinimumYEdge(clipMin.Y), ref pts);
            Clip(new MaximumXEdge(clipMax.X), ref pts);
            Clip(new MaximumYEdge(clipMax.Y), ref pts);

            if (pts.Count == 0)
            {
                area = 0.0;
                return false;
            }
            else
            {
                area = TwiceArea(pts) / 2.0;
                // The tolerance treats slivers of zero area, such as boundary contact, as not
                // intersecting, even when the point list is not empty.
                return Math.Abs(area) > 0.00000001;
            }
        }

        /// Compute whether a polygon intersects with an axis-aligned box defined by
        /// two 2-D points. This version discards the intersection area.
        public static bool Intersects(List<Vector2D> poly, Vector2D clipMin, Vector2D clipMax)
        {
            double dummyArea;
            return Intersects(poly, clipMin, clipMax, out dummyArea);
        }


        /// Compute whether the point, ``p'' is inside the polygon defined by ``pts''
        public static bool Contains(List<Vector2D> pts, Vector2D p)
        {
            int i, j;
            int oddNodes = 0;
            int polyCorners = pts.Count;

            j = polyCorners - 1;
            for (i = 0; i < polyCorners; ++i) {
                // Even-odd ray casting to +X. The half-open test on Y counts each shared vertex
                // once and skips horizontal edges, so the division never divides by zero.
                if (((pts[i].Y <= p.Y && p.Y < pts[j].Y) ||
                     (pts[j].Y <= p.Y && p.Y < pts[i].Y))
                    && (p.X < (pts[j].X - pts[i].X) * (p.Y - pts[i].Y) / (pts[j].Y - pts[i].Y) + pts[i].X))
                {
                    oddNodes = 1 - oddNodes;
                }
                j = i;
            }
            return oddNodes != 0;
        }
        
        /// Compute the axis-aligned bounding box of a polygon
        public static void GetBounds(List<Vector2D> pts, out Vector2D minBound, out Vector2D maxBound)
        {
            // An empty polygon leaves both bounds at the origin, which callers cannot tell apart
            // from a real point at (0,0).
            minBound = new Vector2D(0, 0);
            maxBound = new Vector2D(0, 0);
            if (pts.Count == 0)
            {
                return;
            }
            for (int ii = 0; ii < pts.Count; ++ii)
            {
                Vector2D pt = pts[ii];
                // The first point sets both bounds, so negative coordinates are not clamped to 0.
                if (ii == 0)
                {
                    minBound.X = pt.X;  minBound.Y = pt.Y;
                    maxBound.X = pt.X;  maxBound.Y = pt.Y;
                }
                else
                {
                    minBound.X = Math.Min(minBound.X, pt.X);
                    minBound.Y = Math.Min(minBound.Y, pt.Y);
                    maxBound.X = Math.Max(maxBound.X, pt.X);
                    maxBound.Y = Math.Max(maxBound.Y, pt.Y);
                }
            }
        }


        /// Compute whether a polygonal-prism-shaped cell intersects with an
        /// axis-aligned box defined by two 3-D points. Also computes the
        /// intersection volume (which will be zero if there is no intersection)
        public static bool Intersects(
                PolygonalPrism extent,
                Vector3D clipMin,
                Vector3D clipMax,
                out double volume)
        {
            volume = 0.0;
            // First just check whether or not the heights intersect.
            if (clipMin.Z > extent.zmax_ || clipMax.Z < extent.zmin_)
                return false;
            double areaIntersection; 
            if (Intersects(
                    extent.polygon_,
                    new Vector2D(clipMin.X, clipMin.Y),
                    new Vector2D(clipMax.X, clipMax.Y),
                    out areaIntersection))
            {
              double hmax = Math.Min(clipMax.Z, extent.zmax_);
              double hmin = Math.Max(clipMin.Z, extent.zmin_);
              // The volume uses only the overlapping height range; the earlier Z test guarantees
              // hmax >= hmin.
              volume = areaIntersection * (hmax - hmin);
              return true;
            }
            return false;
        }

        /// Compute whether a polygonal prism intersects with an axis-aligned box defined by
        /// two 3-D points. This version discards the intersection volume.
        public static bool Intersects(
                PolygonalPrism extent,
                Vector3D clipMin,
                Vector3D clipMax)
        {
            double dummyVolume;
            return Intersects(extent, clipMin, clipMax, out dummyVolume);
        }


        /// <summary>
        /// Compute whether polygons defined by a list of points intersect each other.
        /// </summary>
        public static bool PolygonsIntersect(List<Vector2D> p1, List<Vector2D> p2)
        {
          Vector2D p1_min_bound;
          Vector2D p1_max_bound;
          GetBounds(p1, out p1_min_bound, out p1_max_bound);

          Vector2D p2_min_bound;
          Vector2D p2_max_bound;
          GetBounds(p2, out p2_min_bound, out p2_max_bound);

          // If bounding boxes do not intersect, the polygons cannot intersect
          // Ensure p1 min to max overlaps with p2 min to max for x- and then y-axis
          if(p1_min_bound.X > p2_max_bound.X ||
             p1_min_bound.Y > p2_max_bound.Y ||
             p2_min_bound.X > p1_max_bound.X ||
             p2_min_bound.Y > p1_max_bound.Y)
            return false;

          // If we reach here, the bounding boxes intersect
          // Check if any of the p1 points are contained in p2
          for (int i = 0; i < p1.Count; i++)
          {
            // A vertex test alone misses crossings where no vertex lies inside the other polygon,
            // so the segment test follows.
            if (Contains(p2, p1[i]))
              return true;
          }

          // Check if any of the p2 points are contained in p1
          for (int i = 0; i < p2.Count; i++)
          {
            if (Contains(p1, p2[i]))
              return true;
          }

          // If we reach here, the bounding boxes intersect, but no point
          // was contained within the other polygon. Now check the line segments
          // of p1 and p2 for any possible intersections.
          for (int i1 = 0; i1 < p1.Count; i1++)
          {
            int i2;
            // Wraps to the last vertex so the closing edge is tested too.
            if (i1 == 0)
              i2 = p1.Count - 1;
            else
              i2 = i1 - 1;

            Line l1 = new Line(p1[i1], p1[i2]);
            for (int j1 = 0; j1 < p2.Count; j1++)
            {
              int j2;
              if (j1 == 0)
                j2 = p2.Count - 1;
              else
                j2 = j1 - 1;

              Line l2 = new Line(p2[j1], p2[j2]);
              if(l1.Intersects(l2))
                return true;
            }
          }
          // If though all these conditions, no intersection has been found, the polygons
          // do not intersect.
          return false;
        }

        /// Compute whether the point, ``p'' is inside the polygonal-prism-shaped cell
        /// defined by ``extent''
        public static bool Contains(PolygonalPrism extent, Vector3D p)
        {
            // Z bounds are inclusive, while the 2-D test treats boundary points according to the
            // half-open rule.
            if (p.Z < extent.zmin_ || p.Z > extent.zmax_)
            {
                return false;
            }
            return Contains(extent.polygon_, new Vector2D(p.X, p.Y));
        }
        
        /// Compute the axis-aligned bounding box of a polygonal prism
        public static void GetBounds(PolygonalPrism extent, out Vector3D minBound, out Vector3D maxBound)
        {
            Vector2D min2, max2;
            // An empty polygon gives X and Y bounds of 0, but Z still comes from the prism.
            GetBounds(extent.polygon_, out min2, out max2);
            minBound = new Vector3D(min2.X, min2.Y, extent.zmin_);
            maxBound = new Vector3D(max2.X, max2.Y, extent.zmax_);
        }
    }
} // namespace
///@} 
