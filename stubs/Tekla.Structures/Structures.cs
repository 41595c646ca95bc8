// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespace Tekla.Structures: Exporter files import it; its one type names the setting that
// stands for "the model open in the host".
namespace Tekla.Structures
{
    /// <summary>How the stand-in finds its model.</summary>
    public static class StandInSettings
    {
        /// <summary>Environment variable naming the JSON model file that <c>new Model()</c> opens.</summary>
        public const string ModelFileVariable = "TEKLA_MODEL";
    }
}
