using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZALVETIX.Common.Collections
{
    // Lays its active children out in Rows rows of CellWidth by CellHeight cells, filling a row
    // first, centred on this object: on a plane, or wrapped around a cylinder of Radius. The
    // children are sorted by name when SortType is Alphabetical, and face away from the origin.
    public class ObjectCollection : MonoBehaviour
    {
        public SurfaceTypeEnum SurfaceType = SurfaceTypeEnum.Plane;
        public SortTypeEnum SortType = SortTypeEnum.None;
        public OrientTypeEnum OrientType = OrientTypeEnum.FaceOrigin;
        public LayoutTypeEnum LayoutType = LayoutTypeEnum.RowThenColumn;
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
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf && !NodeList.Any(node => node.transform == child))
                {
                    NodeList.Add(new CollectionNode { transform = child });
                }
            }

            NodeList.ForEach(node => node.Name = node.transform.name);

            // The sort is stable, so equal names keep their order.
            if (SortType == SortTypeEnum.Alphabetical)
            {
                NodeList = NodeList.OrderBy(node => node.Name, StringComparer.Ordinal).ToList();
            }
            LayoutNodes();
        }

        private void LayoutNodes()
        {
            var rows = Math.Max(Rows, 1);
            var columns = Mathf.CeilToInt((float)NodeList.Count / rows);
            var width = columns * CellWidth;
            var height = rows * CellHeight;

            for (var i = 0; i < NodeList.Count; i++)
            {
                // The first row is on top.
                var node = NodeList[i];
                node.Offset = new Vector2((i % columns + 0.5f) * CellWidth - width / 2, height / 2 - (i / columns + 0.5f) * CellHeight);

                // On the cylinder the offset is kept as arc length, with the middle of the grid at
                // (0, 0, Radius); facing the origin points a child's forward away from the axis, so
                // text and UI on it read from there.
                var position = new Vector3(node.Offset.x, node.Offset.y, 0);
                var outward = Vector3.forward;
                if (Radius > 0 && SurfaceType == SurfaceTypeEnum.Cylinder)
                {
                    var yaw = node.Offset.x / Radius;
                    position = new Vector3(Radius * MathF.Sin(yaw), node.Offset.y, Radius * MathF.Cos(yaw));
                    outward = new Vector3(position.x, 0, position.z);
                }
                node.transform.localPosition = position;
                node.transform.localRotation = Quaternion.LookRotation(outward);
            }
        }
    }
}
