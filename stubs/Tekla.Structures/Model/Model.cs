// Stand-in for the host's Open API (written for this project, not the host's code).
// `new Model()` stands for "the model open in the host": it reads the JSON model file named by
// the environment variable TEKLA_MODEL. The objects are loaded once per file path and shared by
// every Model of the process; naming another file loads that one.
//
// Model file format (coordinates in mm):
// {
//   "name": "Sample.db1",                  model name (ModelInfo.ModelName)
//   "selected": [101, 102],                ids of the selected objects
//   "objects": [ {
//     "id": 101, "guid": "…",              Identifier.ID / Identifier.GUID
//     "kind": "Part",                      Assembly | Part | BoltGroup | RebarGroup | SingleRebar
//                                          | RebarSet | Fitting | Grid (the stand-in class)
//     "type": "Beam",                      shown by ToString after the kind's family
//     "name": "COLUMN", "class": "3",
//     "props": { "PartPos": "P1", "minCornerPoint": { "X": 0, "Y": 0, "Z": 0 }, … },
//                                          user properties in order; {X,Y,Z} objects are vectors
//     "assembly": 100,                     owning assembly (parts and sub-assemblies)
//     "faces": [ [ [[x,y,z], …], … ], … ], solid: faces → loops → points; the first loop is the
//                                          outer one (counter-clockwise seen from outside),
//                                          further loops are holes
//     Assembly:    "mainPart": id, "secondaries": [ids]
//     BoltGroup:   "boltPositions": [[x,y,z], …]
//     RebarGroup / SingleRebar: "reinforcingBars": n, "rebarGroups": n (counts);
//                  RebarGroup also "grade", "size", "prefix", "radiusValues": [..],
//                  "onPlaneOffsets": [..], "startNumber", "startHook"/"endHook":
//                  {"shape","angle","radius","length"}, "excludeType", "spacingType",
//                  "startPointOffsetValue", "endPointOffsetValue", "startPointOffsetType",
//                  "endPointOffsetType", "fromPlaneOffset" (enum values by name)
//     RebarSet:    "bars": [ids], "designedRebarGroupAmount", "designedRebarAmount", "grade",
//                  "size", "prefix", "radiusValues", "startNumber"
//     Fitting:     "father": id of the part it is fitted to
//     Grid:        "elevation", "isCyclic", "polarSize", "labelSide", "polarLabelSide"
//                  (LabelSide names), "xPlane"/"yPlane": {"label", "start": [x,y,z],
//                  "end": [x,y,z], "visible"}
//                  polar data, each optional: "polarAngles", "polarRadii", "polarAngleLabels",
//                  "polarRadiusLabels" (strings of values separated by spaces, as in
//                  GridExtra.cs), "polarCenter": [x,y,z]
//   }, … ]
// }
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Model
    {
        private readonly ModelFile file = ModelFile.Open();

        public ModelInfo GetInfo()
        {
            return new ModelInfo { ModelName = file.Name };
        }

        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector(file);
        }
    }

    public class ModelInfo
    {
        public string ModelName { get; set; }
    }

    public class ModelObjectSelector
    {
        private readonly ModelFile file;

        internal ModelObjectSelector(ModelFile file)
        {
            this.file = file;
        }

        public ModelObjectEnumerator GetSelectedObjects()
        {
            return new ModelObjectEnumerator(file.Selected);
        }

        /// <summary>The filter is not evaluated: every object of the model comes back.</summary>
        public ModelObjectEnumerator GetObjectsByFilter(ContentFilter filter)
        {
            return new ModelObjectEnumerator(file.Objects);
        }

        /// <summary>ModelObjectEnum holds bolt kinds only, so this returns the bolt groups.</summary>
        public ModelObjectEnumerator GetAllObjectsWithType(params ModelObject.ModelObjectEnum[] types)
        {
            return new ModelObjectEnumerator(file.Objects.Where(o => o is BoltGroup).ToList());
        }
    }

    /// <summary>Walks a list of model objects; usable in foreach (GetEnumerator returns itself).</summary>
    public class ModelObjectEnumerator : ListEnumerator<ModelObject>, IEnumerator, IEnumerable
    {
        internal ModelObjectEnumerator(List<ModelObject> objects) : base(objects)
        {
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public void Reset()
        {
            index = -1;
        }

        public int GetSize()
        {
            return items.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }
    }

    /// <summary>The objects of one model file, loaded once per path.</summary>
    internal class ModelFile
    {
        private static readonly object CacheLock = new object();
        private static ModelFile cached;

        private readonly string path;
        private readonly Dictionary<int, ModelObject> byId = new Dictionary<int, ModelObject>();
        internal readonly string Name;
        internal readonly List<ModelObject> Objects = new List<ModelObject>();
        internal readonly List<ModelObject> Selected;

        private ModelFile(string path)
        {
            this.path = path;
            JObject root = JObject.Parse(File.ReadAllText(path));
            Name = (string)root["name"];
            foreach (JObject o in root["objects"])
            {
                ModelObject obj = Create((string)o["kind"]);
                obj.Load(this, o);
                Objects.Add(obj);
                byId[obj.Identifier.ID] = obj;
            }
            Selected = FindAll(root["selected"]);
        }

        internal static ModelFile Open()
        {
            string path = Environment.GetEnvironmentVariable(StandInSettings.ModelFileVariable);
            if (string.IsNullOrEmpty(path))
                throw new InvalidOperationException("No model is open: set " + StandInSettings.ModelFileVariable + " to a model file.");
            lock (CacheLock)
            {
                if (cached == null || cached.path != path)
                    cached = new ModelFile(path);
                return cached;
            }
        }

        private static ModelObject Create(string kind)
        {
            switch (kind)
            {
                case "Assembly": return new Assembly();
                case "Part": return new Part();
                case "BoltGroup": return new BoltGroup();
                case "RebarGroup": return new RebarGroup();
                case "SingleRebar": return new SingleRebar();
                case "RebarSet": return new RebarSet();
                case "Fitting": return new Fitting();
                case "Grid": return new Grid();
                default: throw new InvalidDataException("Unknown object kind: " + kind);
            }
        }

        /// <summary>The object with the given id, or null for a missing or null id.</summary>
        internal ModelObject Find(JToken id)
        {
            ModelObject found = null;
            if (id != null && id.Type != JTokenType.Null)
                byId.TryGetValue((int)id, out found);
            return found;
        }

        internal List<ModelObject> FindAll(JToken ids)
        {
            return ids == null ? new List<ModelObject>() : ids.Select(Find).ToList();
        }

        internal static Point ToPoint(JToken xyz)
        {
            return new Point((double)xyz[0], (double)xyz[1], (double)xyz[2]);
        }

        internal static ArrayList ToNumbers(JToken values)
        {
            return new ArrayList(values.Values<double>().ToList());
        }
    }
}
