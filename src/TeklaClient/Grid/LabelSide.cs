namespace TeklaClient.Grid
{
    /// <summary>
    /// Where a grid label stands beside its line.
    /// </summary>
    public enum LabelSide
    {
        ParallelLeading,
        ParallelTrailing,
        PerpendicularLeading,
        PerpendicularTrailing
    }
}
