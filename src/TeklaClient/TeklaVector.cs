using Newtonsoft.Json;
using Tekla.Structures.Geometry3d;

namespace TeklaClient
{
    /// <summary>
    /// A model vector that writes itself as JSON, as the corner-point user properties are stored.
    /// </summary>
    public class TeklaVector : Vector
    {
        public TeklaVector(double x, double y, double z) : base(x, y, z)
        {
        }

        public string GetJSONStringExt()
        {
            return JsonConvert.SerializeObject(new { X, Y, Z });
        }
    }
}
