namespace TeklaClient
{
    /// <summary>
    /// Which property names the database takes: IFC's or the host's own.
    /// </summary>
    public enum Mode
    {
        IFC,
        Tekla
    }
}
