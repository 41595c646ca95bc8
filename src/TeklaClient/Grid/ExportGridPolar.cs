using System;
using System.Collections.Generic;
using System.Linq;

namespace TeklaClient.Grid
{
    public partial class ExportGrid
    {
        /// <summary>
        /// 递推下一段弧, named by its label at level <paramref name="level"/> (or, with fewer
        /// levels, by the label of the arc it follows).
        /// </summary>
        /// <param name="grid">轴网</param>
        /// <param name="last">上一段弧; null starts from <paramref name="arc"/></param>
        /// <param name="level">编号层级</param>
        /// <param name="arc">起始弧</param>
        /// <param name="radial">true: 径向, round the circle; false: 纬向, one ring outward</param>
        private GridResult RecursiveData(Tekla.Structures.Model.Grid grid, ref GridResult last, int level, GridArc arc, bool radial)
        {
            if (!(last is GridArc)) last = arc;
            GridArc from = last as GridArc;
            string label = from != null && level < from._labels.Count ? from._labels[level] : from?.LabelName;
            return RecursiveData(grid, ref last, level, label, radial);
        }

        /// <summary>
        /// 递推下一段弧. It follows <paramref name="last"/>, or the grid's first arc
        /// (PolarLabelNames) when there is none: with <paramref name="radial"/> it is turned about
        /// the centre by its own sweep, otherwise moved one PolarSize outward; an angle past 360
        /// is brought back by 360. The new arc takes <paramref name="label"/> as its label at
        /// <paramref name="level"/> and becomes <paramref name="last"/>. Without any arc to follow
        /// it returns null and leaves <paramref name="last"/> as it was.
        /// </summary>
        private GridResult RecursiveData(Tekla.Structures.Model.Grid grid, ref GridResult last, int level, string label, bool radial)
        {
            GridArc from = last as GridArc ?? grid.PolarLabelNames().ArcOutputS.FirstOrDefault();
            if (from == null) return null;

            GridArc next = new GridArc(label ?? from.LabelName, from.GridType, from.LabelSide, from.IsCyclic);
            next.LevelName = from.LevelName;
            next.LeveElevation = from.LeveElevation;
            next.CenterPoint = from.CenterPoint;
            next._labels = new List<string>(from._labels);
            if (level < next._labels.Count) next._labels[level] = next.LabelName;
            next._nextlabel = new List<string>(from._nextlabel);
            next.Radius = radial ? from.Radius : from.Radius + grid.PolarSize;
            double sweep = GetJArcInfo(from.StartAngle, from.EndAngle, from.Radius, grid.PolarSize).Sweep;
            next.StartAngle = radial ? from.StartAngle + sweep : from.StartAngle;
            if (next.StartAngle > 360) next.StartAngle -= 360;
            next.EndAngle = next.StartAngle + sweep;
            if (next.EndAngle > 360) next.EndAngle -= 360;
            next.StartPoint = PolarGrid.ArcPoint(next.CenterPoint, next.Radius, next.StartAngle);
            next.EndPoint = PolarGrid.ArcPoint(next.CenterPoint, next.Radius, next.EndAngle);
            last = next;
            return next;
        }

        /// <summary>
        /// 编号递增: each label becomes the one after it. The last run of digits counts up
        /// ("9" to "10", "A9" to "A10"), a last run of letters counts like column names ("B" to
        /// "C", "Z" to "AA", "AZ" to "BA"); a label ending in anything else gets "1" appended.
        /// </summary>
        private static LabelNameList AllocationLabelName(List<string> labels)
        {
            string Next(string label)
            {
                char[] c = (label ?? "").ToCharArray();
                char end = c.Length > 0 ? c[c.Length - 1] : ' ';
                char first = end >= '0' && end <= '9' ? '0' : end >= 'A' && end <= 'Z' ? 'A' : end >= 'a' && end <= 'z' ? 'a' : ' ';
                if (first == ' ') return label + "1";
                char last = first == '0' ? '9' : (char)(first + 25);
                int i = c.Length - 1;
                for (; i >= 0 && c[i] >= first && c[i] <= last; i--)
                {
                    if (c[i] < last)
                    {
                        c[i]++;
                        return new string(c);
                    }
                    c[i] = first;
                }
                // The whole run wrapped round: one more place in front of it.
                return new string(c).Insert(i + 1, first == '0' ? "1" : first.ToString());
            }
            return new LabelNameList(labels.Select(Next));
        }

        /// <summary>
        /// 弧线分段信息: an arc from startAngle to endAngle (degrees) on the given radius, cut into
        /// pieces polarSize long.
        /// </summary>
        private static JArcInfo GetJArcInfo(double startAngle, double endAngle, double radius, double polarSize)
        {
            JArcInfo info = new JArcInfo();
            info.Sweep = endAngle - startAngle;
            while (info.Sweep <= 0) info.Sweep += 360;
            while (info.Sweep > 360) info.Sweep -= 360;
            info.Length = radius * info.Sweep * Math.PI / 180;
            info.JNumber = Math.Max(1, (int)Math.Round(info.Length / polarSize * 360 / info.Sweep));
            return info;
        }

        /// <summary>
        /// 编号引线方向 (终点): the label point one PolarSize away from a point of a polar grid,
        /// along the radial direction through it for the Parallel sides and across it for the
        /// Perpendicular ones; Trailing goes outward (counter-clockwise), Leading inward
        /// (clockwise). A point on the centre stays where it is.
        /// </summary>
        private static XY CalculatePipeOrientation(Tekla.Structures.Model.Grid grid, XY point, LabelSide side)
        {
            double dx = point.X - grid.PolarCenter.X, dy = point.Y - grid.PolarCenter.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0) return new XY { X = point.X, Y = point.Y };
            double step = (side == LabelSide.ParallelTrailing || side == LabelSide.PerpendicularTrailing ? 1 : -1) * grid.PolarSize / length;
            bool across = side == LabelSide.PerpendicularLeading || side == LabelSide.PerpendicularTrailing;
            return new XY { X = point.X + step * (across ? -dy : dx), Y = point.Y + step * (across ? dx : dy) };
        }

        /// <summary>
        /// 编号引线方向 (起点): as CalculatePipeOrientation, the other way (Leading and Trailing
        /// swapped), for the point where a run of labels starts.
        /// </summary>
        private static XY CalculatePipeOrientation1(Tekla.Structures.Model.Grid grid, XY point, LabelSide side)
        {
            return CalculatePipeOrientation(grid, point, LabelSideChange.int2Side(LabelSideChange.side2Int(side) ^ 1));
        }
    }

    /// <summary>
    /// 弧线分段信息
    /// </summary>
    internal class JArcInfo
    {
        /// <summary>
        /// 圆心角 in (0, 360]; equal start and end angles make a full circle.
        /// </summary>
        public double Sweep { get; set; }
        /// <summary>
        /// 弧长
        /// </summary>
        public double Length { get; set; }
        /// <summary>
        /// 整圆段数: how many pieces polarSize long go round the whole circle (at least 1), so
        /// 360 / JNumber is the angle of one piece.
        /// </summary>
        public int JNumber { get; set; }
    }
}
