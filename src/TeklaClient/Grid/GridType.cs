namespace TeklaClient.Grid
{
    /// <summary>
    /// 网格线类型: Xline / Yline for the two directions of a plain grid, SpaceX / SpaceY for those
    /// of a polar grid (PolarSize above zero).
    /// </summary>
    public enum gridType
    {
        Xline,
        Yline,
        SpaceX,
        SpaceY
    }

    /// <summary>
    /// 编号偏向与整数互换. The numbers follow the order of LabelSide: ParallelLeading 0,
    /// ParallelTrailing 1, PerpendicularLeading 2, PerpendicularTrailing 3, so two steps swap
    /// Parallel and Perpendicular and keep Leading or Trailing.
    /// </summary>
    public static class LabelSideChange
    {
        /// <summary>
        /// 偏向转整数
        /// </summary>
        public static int side2Int(LabelSide side)
        {
            return (int)side;
        }

        /// <summary>
        /// 整数转偏向. Any integer is taken round the four sides, so -2 gives
        /// PerpendicularLeading and 4 gives ParallelLeading.
        /// </summary>
        public static LabelSide int2Side(int side)
        {
            return (LabelSide)(((side % 4) + 4) % 4);
        }
    }
}
