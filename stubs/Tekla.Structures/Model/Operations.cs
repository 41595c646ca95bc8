// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespace Tekla.Structures.Model.Operations only has to exist: ModelHelper.cs imports it.
namespace Tekla.Structures.Model.Operations
{
    /// <summary>The host's model operations; nothing in the project calls them.</summary>
    public static class Operation
    {
    }
}
