/*
 * Axis-aligned box bounds are kept as per-axis Min and Max corners. They can be grown by points or
 * boxes through the + operators, mapped through a matrix into a new enclosing box, or tested
 * against rays with the slab method. An empty box has Min above Max on every axis. Because AABBox
 * is a struct, each operator works on its own copy and returns it.
 */
namespace Lib3D
{
    /// <summary>
    /// An axis aligned bounding box
    /// </summary>
    public struct AABBox
    {
        public Vector3 Min, Max;


        public AABBox(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// This holds only when all three axes are inverted, as after Clear; a box that is inverted
        /// on just one axis does not count as empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return Min.X > Max.X && Min.Y > Max.Y && Min.Z > Max.Z; }
        }

        public Vector3 Dimension
        {
            get { return Max - Min; }
        }

        public Vector3 Center
        {
            get { return (Max + Min) / 2; }
        }

        /// <summary>
        /// Min becomes double.MaxValue and Max its negation on every axis, so the first point added
        /// through + replaces both bounds on each axis.
        /// </summary>
        public void Clear()
        {
            const double X = double.MaxValue;
            Min = new Vector3(X, X, X);
            Max = -Min;
        }

        /// <summary>
        /// Each slab narrows [tNear, tFar] in turn, and the method returns the entry distance or
        /// null. For example, take origin (0,0,0), direction (1,0,0) and a box from (2,-1,-1) to
        /// (4,1,1). X gives t from 2 to 4, while Y and Z are parallel and inside, so 2 is returned.
        /// With the origin inside the box, the result is negative.
        /// </summary>
        public double? ISect(Ray ray)
        {
            double tNear = double.MinValue;
            double tFar = double.MaxValue;
            double t1, t2, tmp;

            // A ray parallel to this slab misses unless its origin lies between the slab's two
            // planes.
            if (ray.Direction.X == 0 && (ray.Origin.X < Min.X || ray.Origin.X > Max.X))
                return null;

            if (ray.Direction.X != 0)
            {
                t1 = (Min.X - ray.Origin.X) / ray.Direction.X;
                t2 = (Max.X - ray.Origin.X) / ray.Direction.X;

                // A negative direction component reaches the far plane first, so the swap keeps t1
                // as the entry distance.
                if (t1 > t2)
                {
                    tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }

                if (t1 > tNear) tNear = t1;
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return null;
                // The whole overlap lies behind the ray's origin.
                if (tFar < 0) return null;
            }

            if (ray.Direction.Y == 0 && (ray.Origin.Y < Min.Y || ray.Origin.Y > Max.Y))
                return null;

            if (ray.Direction.Y != 0)
            {
                t1 = (Min.Y - ray.Origin.Y) / ray.Direction.Y;
                t2 = (Max.Y - ray.Origin.Y) / ray.Direction.Y;

                if (t1 > t2)
                {
                    tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }

                if (t1 > tNear) tNear = t1;
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return null;
                if (tFar < 0) return null;
            }


            if (ray.Direction.Z == 0 && (ray.Origin.Z < Min.Z || ray.Origin.Z > Max.Z))
                return null;

            if (ray.Direction.Z != 0)
            {
                t1 = (Min.Z - ray.Origin.Z) / ray.Direction.Z;
                t2 = (Max.Z - ray.Origin.Z) / ray.Direction.Z;

                if (t1 > t2)
                {
                    tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }

                if (t1 > tNear) tNear = t1;
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return null;
                if (tFar < 0) return null;
            }

            return tNear;
        }

        public static AABBox CreateEmpty()
        {
            AABBox a = new AABBox();
            a.Clear();
            return a;
        }


        /// <summary>
        /// Each axis widens just enough to contain the point. Starting from an empty box, the first
        /// point gives a zero-size box at that point.
        /// </summary>
        public static AABBox operator +(AABBox a, Vector3 b)
        {
            if (b.X < a.Min.X) a.Min.X = b.X;
            if (b.X > a.Max.X) a.Max.X = b.X;
            if (b.Y < a.Min.Y) a.Min.Y = b.Y;
            if (b.Y > a.Max.Y) a.Max.Y = b.Y;
            if (b.Z < a.Min.Z) a.Min.Z = b.Z;
            if (b.Z > a.Max.Z) a.Max.Z = b.Z;

            return a;
        }

        /// <summary>
        /// An empty b is skipped so that its inverted bounds cannot widen a. An empty a simply
        /// takes on b's bounds.
        /// </summary>
        public static AABBox operator +(AABBox a, AABBox b)
        {
            if (!b.IsEmpty)
            {
                if (b.Min.X < a.Min.X) a.Min.X = b.Min.X;
                if (b.Max.X > a.Max.X) a.Max.X = b.Max.X;
                if (b.Min.Y < a.Min.Y) a.Min.Y = b.Min.Y;
                if (b.Max.Y > a.Max.Y) a.Max.Y = b.Max.Y;
                if (b.Min.Z < a.Min.Z) a.Min.Z = b.Min.Z;
                if (b.Max.Z > a.Max.Z) a.Max.Z = b.Max.Z;
            }

            return a;
        }


        /// <summary>
        /// Apply a matrix transform to the AABBox and return an AABBox that encloses it
        /// </summary>
        public static AABBox operator *(Matrix a, AABBox b)
        {
            // The empty box's sentinel bounds are kept out of the products below.
            if (b.IsEmpty) return b;

            // Got this from "Transforming Axis-Aligned Bounding Boxes"

            Vector3 x = a.Translation;
            // Each output axis starts at the translation. Each matrix entry then adds its product
            // with whichever input bound gives the lower or higher value. For example, M00 = -2
            // with X in [1,3] adds -6 to Min.X and -2 to Max.X.
            AABBox r = new AABBox(x, x);

            r.Min.X += a.M00 < 0 ? a.M00 * b.Max.X : a.M00 * b.Min.X;
            r.Min.X += a.M01 < 0 ? a.M01 * b.Max.Y : a.M01 * b.Min.Y;
            r.Min.X += a.M02 < 0 ? a.M02 * b.Max.Z : a.M02 * b.Min.Z;
            r.Max.X += a.M00 > 0 ? a.M00 * b.Max.X : a.M00 * b.Min.X;
            r.Max.X += a.M01 > 0 ? a.M01 * b.Max.Y : a.M01 * b.Min.Y;
            r.Max.X += a.M02 > 0 ? a.M02 * b.Max.Z : a.M02 * b.Min.Z;

            r.Min.Y += a.M10 < 0 ? a.M10 * b.Max.X : a.M10 * b.Min.X;
            r.Min.Y += a.M11 < 0 ? a.M11 * b.Max.Y : a.M11 * b.Min.Y;
            r.Min.Y += a.M12 < 0 ? a.M12 * b.Max.Z : a.M12 * b.Min.Z;
            r.Max.Y += a.M10 > 0 ? a.M10 * b.Max.X : a.M10 * b.Min.X;
            r.Max.Y += a.M11 > 0 ? a.M11 * b.Max.Y : a.M11 * b.Min.Y;
            r.Max.Y += a.M12 > 0 ? a.M12 * b.Max.Z : a.M12 * b.Min.Z;

            r.Min.Z += a.M20 < 0 ? a.M20 * b.Max.X : a.M20 * b.Min.X;
            r.Min.Z += a.M21 < 0 ? a.M21 * b.Max.Y : a.M21 * b.Min.Y;
            r.Min.Z += a.M22 < 0 ? a.M22 * b.Max.Z : a.M22 * b.Min.Z;
            r.Max.Z += a.M20 > 0 ? a.M20 * b.Max.X : a.M20 * b.Min.X;
            r.Max.Z += a.M21 > 0 ? a.M21 * b.Max.Y : a.M21 * b.Min.Y;
            r.Max.Z += a.M22 > 0 ? a.M22 * b.Max.Z : a.M22 * b.Min.Z;

            return r;
        }
    }
}
