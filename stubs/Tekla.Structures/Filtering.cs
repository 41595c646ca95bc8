// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespaces Tekla.Structures.Filtering and .Filtering.Categories only have to exist:
// ObjEntry.cs and RebarGroupAttr.cs import them.
namespace Tekla.Structures.Filtering
{
    /// <summary>Base of the host's selection-filter expressions; nothing in the project uses it.</summary>
    public abstract class FilterExpression
    {
    }
}

namespace Tekla.Structures.Filtering.Categories
{
    /// <summary>The host's part filter expressions; nothing in the project uses them.</summary>
    public static class PartFilterExpressions
    {
    }
}
