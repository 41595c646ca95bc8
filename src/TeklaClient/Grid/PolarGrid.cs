using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TeklaClient.Grid
{
    /// <summary>
    /// 极坐标轴网编号输出: the labelled pieces of a polar grid.
    /// </summary>
    internal class MultiGridLines
    {
        /// <summary>
        /// 每层编号数量: level 0 counts the radial lines, level 1 the rings.
        /// </summary>
        public List<int> LabelCounts { get; set; } = new List<int>();
        /// <summary>
        /// 径线: one straight piece per radial line and pair of neighbouring rings.
        /// </summary>
        public List<GridLine> LineOutputS { get; set; } = new List<GridLine>();
        /// <summary>
        /// 纬线: one arc per ring and pair of neighbouring radial lines.
        /// </summary>
        public List<GridArc> ArcOutputS { get; set; } = new List<GridArc>();
    }

    internal static class PolarGrid
    {
        /// <summary>
        /// 极坐标轴网编号. Cuts a polar grid into labelled pieces, in model units: the radial lines
        /// (PolarAngles, degrees) between neighbouring rings (PolarRadii) become LineOutputS, the
        /// rings between neighbouring radial lines become ArcOutputS; on a cyclic grid the last
        /// radial line joins the first again, so the rings close. Each piece carries two label
        /// levels (_labels: its radial line's label, its ring's label) and, in _nextlabel, the
        /// labels where it ends. A label missing from the label strings is left empty.
        /// </summary>
        internal static MultiGridLines PolarLabelNames(this Tekla.Structures.Model.Grid grid)
        {
            double[] angles = Split(grid.PolarAngles).Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
            double[] radii = Split(grid.PolarRadii).Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
            string[] angleLabels = Split(grid.PolarAngleLabels), radiusLabels = Split(grid.PolarRadiusLabels);
            string AngleLabel(int i) => i < angleLabels.Length ? angleLabels[i] : "";
            string RadiusLabel(int i) => i < radiusLabels.Length ? radiusLabels[i] : "";
            XY center = new XY { X = grid.PolarCenter.X, Y = grid.PolarCenter.Y };

            MultiGridLines result = new MultiGridLines();
            result.LabelCounts.Add(angles.Length);
            result.LabelCounts.Add(radii.Length);

            for (int i = 0; i < angles.Length; i++)
            {
                for (int j = 0; j + 1 < radii.Length; j++)
                {
                    GridLine line = new GridLine(AngleLabel(i), gridType.SpaceY, grid.LabelAttributes.Side, grid.LabelAttributes.Visible);
                    line.StartPoint = ArcPoint(center, radii[j], angles[i]);
                    line.EndPoint = ArcPoint(center, radii[j + 1], angles[i]);
                    line._labels.AddRange(new[] { AngleLabel(i), RadiusLabel(j) });
                    line._nextlabel.AddRange(new[] { AngleLabel(i), RadiusLabel(j + 1) });
                    line.IsCyclic = grid.IsCyclic;
                    line.LevelName = grid.Name;
                    line.LeveElevation = grid.Elevation;
                    result.LineOutputS.Add(line);
                }
            }

            // A cyclic grid has as many sectors as radial lines, the others one fewer.
            int sectors = grid.IsCyclic ? angles.Length : Math.Max(angles.Length - 1, 0);
            for (int j = 0; j < radii.Length; j++)
            {
                for (int i = 0; i < sectors; i++)
                {
                    int next = (i + 1) % angles.Length;
                    GridArc arc = new GridArc(RadiusLabel(j), gridType.SpaceX, grid.PolarLabelAttributes.Side, grid.PolarLabelAttributes.Visible);
                    arc.CenterPoint = center;
                    arc.Radius = radii[j];
                    arc.StartAngle = angles[i];
                    arc.EndAngle = next > i ? angles[next] : angles[next] + 360;
                    arc.StartPoint = ArcPoint(center, arc.Radius, arc.StartAngle);
                    arc.EndPoint = ArcPoint(center, arc.Radius, arc.EndAngle);
                    arc._labels.AddRange(new[] { AngleLabel(i), RadiusLabel(j) });
                    arc._nextlabel.AddRange(new[] { AngleLabel(next), RadiusLabel(j) });
                    arc.IsCyclic = grid.IsCyclic;
                    arc.LevelName = grid.Name;
                    arc.LeveElevation = grid.Elevation;
                    result.ArcOutputS.Add(arc);
                }
            }
            return result;
        }

        /// <summary>
        /// 圆上一点: the point at the given angle (degrees, counter-clockwise from X) on a circle.
        /// </summary>
        internal static XY ArcPoint(XY center, double radius, double angle)
        {
            double radians = angle * Math.PI / 180;
            return new XY { X = center.X + radius * Math.Cos(radians), Y = center.Y + radius * Math.Sin(radians) };
        }

        private static string[] Split(string text)
        {
            return (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
