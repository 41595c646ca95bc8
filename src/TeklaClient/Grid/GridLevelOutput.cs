using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace TeklaClient.Grid
{
    /// <summary>
    /// One entry per exported grid, serialised to Grid.json in ascending LeveElevation order.
    /// Property names become JSON keys, so renaming one changes the file format. A cyclic grid
    /// fills MultiGridOutput and leaves GridOutput null; any other grid does the reverse, and the
    /// null member is still written.
    /// </summary>
    public class GridLevelOutput
    {
        /// <summary>
        /// 层级名称
        /// </summary>
        public string LevelName { get; set; }
        /// <summary>
        /// 标高高度
        /// </summary>
        public double LeveElevation { get; set; }
        /// <summary>
        /// 圆型轴网
        /// </summary>
        public MultiGridOutput MultiGridOutput { get; set; }
        /// <summary>
        /// 直线轴网
        /// </summary>
        public GridOutput GridOutput { get; set; }
    }
    /// <summary>
    /// 圆型网格输出
    /// </summary>
    public class MultiGridOutput
    {
        /// <summary>
        /// 圆型网格
        /// </summary>
        public List<MultiGridS> MultiGridS { get; set; }
    }

    /// <summary>
    /// 圆型网格
    /// </summary>
    public class MultiGridS
    {
        /// <summary>
        /// 轴线名称
        /// </summary>
        public string LabelName { get; set; }
        /// <summary>
        /// 轴线偏向
        /// </summary>
        public LabelSide LabelSide { get; set; }
        /// <summary>
        /// 存储数据
        /// </summary>
        public GridOutput GridOutput { get; set; }
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    public class GridOutput
    {
        /// <summary>
        /// 直线
        /// </summary>
        public List<GridLineOutput> Line { get; set; }
        /// <summary>
        /// 弧线
        /// </summary>
        public List<GridArcOutput> Arc { get; set; }
    }

    /// <summary>
    /// 直线轴网
    /// </summary>
    public class GridLineOutput
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string LabelName { get; set; }
        /// <summary>
        /// 编号偏移
        /// </summary>
        public LabelSide LabelSide { get; set; }
        /// <summary>
        /// 开始点
        /// </summary>
        public XY StartPoint { get; set; }
        /// <summary>
        /// 结束点
        /// </summary>
        public XY EndPoint { get; set; }
    }
}
