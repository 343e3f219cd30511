using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZALVETIX.Common.Collections
{
    // Lays its active children out in Rows rows of CellWidth by CellHeight cells, centred on this
    // object: on a plane, wrapped around a cylinder or sphere of Radius, or scattered within Radius.
    // The children are ordered by SortType and turned by OrientType.
    public class ObjectCollection : MonoBehaviour
    {
        public SurfaceTypeEnum SurfaceType = SurfaceTypeEnum.Plane;
        public SortTypeEnum SortType = SortTypeEnum.None;
        public OrientTypeEnum OrientType = OrientTypeEnum.FaceOrigin;
        public LayoutTypeEnum LayoutType = LayoutTypeEnum.ColumnThenRow;
        public float Radius = 2f;
        public int Rows = 3;
        public float CellWidth = 0.5f;
        public float CellHeight = 0.5f;
        public List<CollectionNode> NodeList = new List<CollectionNode>();

        public void UpdateCollection()
        {
            // Nodes of destroyed, inactive or moved children go; new active children are added in
            // hierarchy order.
            NodeList.RemoveAll(node => node.transform == null || node.transform.parent != transform ||
                                       !node.transform.gameObject.activeSelf);
            var hierarchyOrder = new Dictionary<Transform, int>();
            foreach (Transform child in transform)
            {
                hierarchyOrder[child] = hierarchyOrder.Count;
                if (child.gameObject.activeSelf && !NodeList.Any(node => node.transform == child))
                {
                    NodeList.Add(new CollectionNode { transform = child });
                }
            }

            foreach (var node in NodeList)
            {
                node.Name = node.transform.name;
                node.Radius = Radius;
            }

            SortNodes(hierarchyOrder);
            LayoutNodes();
        }

        private void SortNodes(Dictionary<Transform, int> hierarchyOrder)
        {
            // The sorts are stable, so equal names keep their order.
            switch (SortType)
            {
                case SortTypeEnum.Transform:
                    NodeList = NodeList.OrderBy(node => hierarchyOrder[node.transform]).ToList();
                    break;
                case SortTypeEnum.TransformReversed:
                    NodeList = NodeList.OrderByDescending(node => hierarchyOrder[node.transform]).ToList();
                    break;
                case SortTypeEnum.Alphabetical:
                    NodeList = NodeList.OrderBy(node => node.Name, StringComparer.Ordinal).ToList();
                    break;
                case SortTypeEnum.AlphabeticalReversed:
                    NodeList = NodeList.OrderByDescending(node => node.Name, StringComparer.Ordinal).ToList();
                    break;
            }
        }

        private void LayoutNodes()
        {
            var rows = Math.Max(Rows, 1);
            var columns = Mathf.CeilToInt((float)NodeList.Count / rows);
            var width = columns * CellWidth;
            var height = rows * CellHeight;

            for (var i = 0; i < NodeList.Count; i++)
            {
                // RowThenColumn fills a row first, ColumnThenRow a column; the first row is on top.
                var row = LayoutType == LayoutTypeEnum.RowThenColumn ? i / columns : i % rows;
                var column = LayoutType == LayoutTypeEnum.RowThenColumn ? i % columns : i / rows;
                var node = NodeList[i];
                node.Offset = new Vector2((column + 0.5f) * CellWidth - width / 2, height / 2 - (row + 0.5f) * CellHeight);

                var position = SurfacePosition(node.Offset);
                node.transform.localPosition = position;
                Orient(node.transform, position);
            }
        }

        // Where a grid offset lies on the surface, in this object's space; the curved surfaces keep
        // the offset as arc length, with the middle of the grid at (0, 0, Radius).
        private Vector3 SurfacePosition(Vector2 offset)
        {
            if (Radius <= 0 || SurfaceType == SurfaceTypeEnum.Plane)
            {
                return new Vector3(offset.x, offset.y, 0);
            }

            var yaw = offset.x / Radius;
            switch (SurfaceType)
            {
                case SurfaceTypeEnum.Cylinder:
                    return new Vector3(Radius * MathF.Sin(yaw), offset.y, Radius * MathF.Cos(yaw));
                case SurfaceTypeEnum.Sphere:
                    var pitch = offset.y / Radius;
                    return new Vector3(Radius * MathF.Cos(pitch) * MathF.Sin(yaw), Radius * MathF.Sin(pitch),
                        Radius * MathF.Cos(pitch) * MathF.Cos(yaw));
                default:
                    Vector2 scattered = UnityEngine.Random.insideUnitCircle * Radius;
                    return new Vector3(scattered.x, scattered.y, 0);
            }
        }

        // Facing the origin points a child's forward away from the centre it is laid around (the
        // cylinder's axis, the sphere's centre), so text and UI on it read from there; on a plane or
        // scattered it faces the way this object does.
        private void Orient(Transform child, Vector3 position)
        {
            var outward = Vector3.forward;
            if (Radius > 0 && SurfaceType == SurfaceTypeEnum.Cylinder)
            {
                outward = new Vector3(position.x, 0, position.z);
            }
            else if (Radius > 0 && SurfaceType == SurfaceTypeEnum.Sphere)
            {
                outward = position;
            }

            switch (OrientType)
            {
                case OrientTypeEnum.FaceOrigin:
                    child.localRotation = Quaternion.LookRotation(outward);
                    break;
                case OrientTypeEnum.FaceOriginReversed:
                    child.localRotation = Quaternion.LookRotation(-outward);
                    break;
                case OrientTypeEnum.FaceFoward:
                    child.localRotation = Quaternion.identity;
                    break;
                case OrientTypeEnum.FaceForwardReversed:
                    child.localRotation = Quaternion.LookRotation(Vector3.back);
                    break;
            }
        }
    }
}
