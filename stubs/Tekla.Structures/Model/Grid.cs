// Stand-in for the host's Open API (written for this project, not the host's code).
// A grid from the model file (format: see Model.cs) with its first X-direction and Y-direction
// planes. Grid and GridPlane are partial so that further members can live in files of their own.
using Newtonsoft.Json.Linq;
using Tekla.Structures.Geometry3d;
using LabelSide = TeklaClient.Grid.LabelSide;

namespace Tekla.Structures.Model
{
    public partial class Grid : ModelObject
    {
        private GridPlane xPlane;
        private GridPlane yPlane;

        public string Name { get; set; }
        public double Elevation { get; set; }
        public bool IsCyclic { get; set; }
        public double PolarSize { get; set; }
        public GridLabelAttributes LabelAttributes { get; set; }
        public GridLabelAttributes PolarLabelAttributes { get; set; }

        internal override void Read(JObject data)
        {
            Name = (string)data["name"];
            Elevation = (double)data["elevation"];
            IsCyclic = (bool)data["isCyclic"];
            PolarSize = (double)data["polarSize"];
            PolarAngles = (string)data["polarAngles"];
            PolarRadii = (string)data["polarRadii"];
            PolarAngleLabels = (string)data["polarAngleLabels"];
            PolarRadiusLabels = (string)data["polarRadiusLabels"];
            PolarCenter = ModelFile.ToPoint(data["polarCenter"] ?? new JArray(0, 0, 0));
            LabelAttributes = new GridLabelAttributes { Side = data["labelSide"].ToObject<LabelSide>(), Visible = true };
            PolarLabelAttributes = new GridLabelAttributes { Side = data["polarLabelSide"].ToObject<LabelSide>(), Visible = true };
            xPlane = ReadPlane(data["xPlane"]);
            yPlane = ReadPlane(data["yPlane"]);
        }

        /// <summary>The grid's first X-direction and Y-direction planes.</summary>
        public void GetLocationPoint(out GridPlane x, out GridPlane y)
        {
            x = xPlane;
            y = yPlane;
        }

        private GridPlane ReadPlane(JToken plane)
        {
            return new GridPlane
            {
                Name = Name,
                Elevation = Elevation,
                StartPoint = ModelFile.ToPoint(plane["start"]),
                EndPoint = ModelFile.ToPoint(plane["end"]),
                LabelAttributes = new GridLabelAttributes
                {
                    Label = (string)plane["label"],
                    Side = LabelAttributes.Side,
                    Visible = (bool)plane["visible"]
                },
                Parent = new GridReference(this)
            };
        }
    }

    /// <summary>One grid line (a plane seen from above) of a grid.</summary>
    public partial class GridPlane
    {
        public string Name { get; set; }
        public double Elevation { get; set; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public GridLabelAttributes LabelAttributes { get; set; }
        /// <summary>The grid the plane belongs to.</summary>
        public GridReference Parent { get; set; }
    }

    public class GridLabelAttributes
    {
        public string Label { get; set; }
        public LabelSide Side { get; set; }
        public bool Visible { get; set; }
    }

    /// <summary>Points from a grid plane to its grid.</summary>
    public class GridReference
    {
        private readonly Grid grid;

        internal GridReference(Grid grid)
        {
            this.grid = grid;
        }

        public T GetReferenceToObject<T>() where T : ModelObject
        {
            return (T)(ModelObject)grid;
        }
    }
}
