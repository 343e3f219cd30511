/*
 * Declares four option enums for arranging collections: layout order, orientation, sort order and
 * surface shape. Each is valued from zero in declared order.
 */
namespace ZALVETIX.Common.Collections
{
    public enum LayoutTypeEnum { ColumnThenRow, RowThenColumn };

    public enum OrientTypeEnum { None, FaceOrigin, FaceOriginReversed, FaceFoward, FaceForwardReversed };

    public enum SortTypeEnum { None, Transform, Alphabetical, TransformReversed, AlphabeticalReversed };

    public enum SurfaceTypeEnum { Cylinder, Plane, Sphere, Scatter };
}
