// Stand-in for the host's Open API (written for this project, not the host's code).
// Content filters only carry what was set: ModelObjectSelector.GetObjectsByFilter returns every
// object of the model.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    public static class ContentFilterExpressions
    {
        /// <summary>Filters by the kind of object.</summary>
        public class ContentType
        {
        }
    }

    public class ContentFilterExpression
    {
        public ContentFilterExpression(ContentFilterExpressions.ContentType type, object value)
        {
            Type = type;
            Value = value;
        }

        public ContentFilterExpressions.ContentType Type { get; private set; }
        public object Value { get; private set; }
    }

    public class ContentFilter
    {
        public enum FilterInclusionType
        {
            INCLUDE_ALL
        }

        public ContentFilter()
        {
            Expressions = new List<ContentFilterExpression>();
        }

        public List<ContentFilterExpression> Expressions { get; private set; }
        public FilterInclusionType InclusionType { get; set; }

        public void AddFilterExpression(ContentFilterExpression expression)
        {
            Expressions.Add(expression);
        }
    }
}
