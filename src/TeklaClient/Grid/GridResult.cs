using Tekla.Structures.Geometry3d;

namespace TeklaClient.Grid
{
    internal partial class GridArc : GridResult
    {
        /// <summary>
        /// 弧线半径
        /// </summary>
        public double Radius { get; set; }
        /// <summary>
        /// 中心点
        /// </summary>
        public XY CenterPoint { get; set; }
        /// <summary>
        /// 开始角度
        /// </summary>
        public double StartAngle { get; set; }
        /// <summary>
        /// 结束角度 
        /// </summary>
        public double EndAngle { get; set; }
        /// <summary>
        /// 开始点
        /// </summary>
        public XY StartPoint { get; set; }
        /// <summary>
        /// 结束点
        /// </summary>
        public XY EndPoint { get; set; }
    }
    /// <summary>
    /// 轴线坐标
    /// </summary>
    public class XY
    {
        /// <summary>
        /// X轴线
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// Y轴线
        /// </summary>
        public double Y { get; set; }
    }
    /// <summary>
    /// 直线网格
    /// </summary>
    public partial class GridLine : GridResult
    {
        /// <summary>
        /// 开始点
        /// </summary>
        public XY StartPoint { get; set; }
        /// <summary>
        /// 结束点
        /// </summary>
        public XY EndPoint { get; set; }
    }

    /// <summary>
    /// 网格线数据
    /// </summary>
    public partial class GridResult
    {
        /// <summary>
        /// 网格线类型
        /// </summary>
        public gridType GridType { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        public string LabelName { get; set; }
        /// <summary>
        /// 编号偏向
        /// </summary>
        public LabelSide LabelSide { get; set; }
        /// <summary>
        /// 是否环形轴网
        /// </summary>
        public bool IsCyclic { get; set; }
        /// <summary>
        /// 层级名称
        /// </summary>
        public string LevelName { get; set; }
        /// <summary>
        /// 标高高度
        /// </summary>
        public double LeveElevation { get; set; }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="labelname">编号</param>
        /// <param name="gridType">网格类型</param>
        /// <param name="labelSide">编号类型</param>
        /// <param name="visible">是否在标准模型下显示</param>
        public GridResult(string labelname, gridType gridType, LabelSide labelSide, bool visible)
        {
            // The label set here is assigned again by getGridLine, and GridType is replaced by
            // GenerateGrid, so both constructor values are provisional.
            LabelName = labelname;
            GridType = gridType;
            LabelSide = labelSide;
            // IsCyclic receives the visibility argument here. getGridLine overwrites it with the
            // parent grid's IsCyclic.
            IsCyclic = visible;
        }
    }

}
