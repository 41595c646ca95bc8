using System;
using System.Collections.Generic;

namespace TeklaClient.Grid
{
    internal partial class GridArc
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="labelname">编号</param>
        /// <param name="gridType">网格类型</param>
        /// <param name="labelSide">编号类型</param>
        /// <param name="visible">是否在标准模型下显示</param>
        public GridArc(string labelname, gridType gridType, LabelSide labelSide, bool visible)
            : base(labelname, gridType, labelSide, visible)
        {
        }
    }

    public partial class GridLine
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="labelname">编号</param>
        /// <param name="gridType">网格类型</param>
        /// <param name="labelSide">编号类型</param>
        /// <param name="visible">是否在标准模型下显示</param>
        public GridLine(string labelname, gridType gridType, LabelSide labelSide, bool visible)
            : base(labelname, gridType, labelSide, visible)
        {
        }
    }

    public partial class GridResult
    {
        /// <summary>
        /// 每层编号, indexed by label level (PolarLabelNames: 0 = the radial line's label,
        /// 1 = the ring's label, or for a line the ring it starts on).
        /// </summary>
        public List<string> _labels = new List<string>();
        /// <summary>
        /// 终点编号: the labels, level by level, of the grid lines where this piece ends.
        /// </summary>
        public List<string> _nextlabel = new List<string>();
        /// <summary>
        /// 编号列表: _labels as a list that sorts as labels do.
        /// </summary>
        public LabelNameList LabelNames => new LabelNameList(_labels);
    }

    /// <summary>
    /// 编号列表, comparable so that GenerateGrid can sort outputs by it. Lists compare level by
    /// level; of two labels the shorter comes first and labels of equal length go by character
    /// code, so "9" &lt; "10" and "Z" &lt; "AA", the order in which AllocationLabelName counts.
    /// </summary>
    public class LabelNameList : List<string>, IComparable<LabelNameList>
    {
        public LabelNameList(IEnumerable<string> labels) : base(labels)
        {
        }

        public int CompareTo(LabelNameList other)
        {
            if (other == null) return 1;
            for (int i = 0; i < Count && i < other.Count; i++)
            {
                string a = this[i] ?? "", b = other[i] ?? "";
                int result = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
                if (result != 0) return result;
            }
            return Count.CompareTo(other.Count);
        }
    }
}
