// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespace Tekla.Structures.Datatype only has to exist: ObjEntry.cs imports it.
namespace Tekla.Structures.Datatype
{
    /// <summary>A length value type of the host; nothing in the project uses it.</summary>
    public struct Distance
    {
    }
}
