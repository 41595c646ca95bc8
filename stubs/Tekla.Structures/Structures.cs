// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespace Tekla.Structures: Exporter files import it. It names the setting that stands for
// "the model open in the host" and holds the list walk the host's enumerators share.
using System.Collections.Generic;

namespace Tekla.Structures
{
    /// <summary>Walks a list: Current is the item MoveNext last reached.</summary>
    public abstract class ListEnumerator<T>
    {
        protected readonly List<T> items;
        protected int index = -1;

        internal ListEnumerator(List<T> items)
        {
            this.items = items;
        }

        public T Current
        {
            get { return items[index]; }
        }

        public bool MoveNext()
        {
            return ++index < items.Count;
        }
    }

    /// <summary>How the stand-in finds its model.</summary>
    public static class StandInSettings
    {
        /// <summary>Environment variable naming the JSON model file that <c>new Model()</c> opens.</summary>
        public const string ModelFileVariable = "TEKLA_MODEL";
    }
}
