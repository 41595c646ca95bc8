// Stand-in for the host's Open API (written for this project, not the host's code).
// The model objects read from the model file (format: see Model.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;

namespace Tekla.Structures.Model
{
    public class Identifier
    {
        public Identifier(int id, Guid guid)
        {
            ID = id;
            GUID = guid;
        }

        public int ID { get; set; }
        public Guid GUID { get; set; }

        public override string ToString()
        {
            return "Tekla.Structures.Model.Identifier:" + ID;
        }
    }

    public abstract class ModelObject
    {
        public enum ModelObjectEnum
        {
            BOLT,
            BOLT_ARRAY
        }

        internal ModelFile Owner;
        internal JObject Data;

        public Identifier Identifier { get; set; }

        /// <summary>The C# family shown by ToString: the class name, or "Reinforcement" for bars.</summary>
        internal virtual string Family
        {
            get { return GetType().Name; }
        }

        internal void Load(ModelFile owner, JObject data)
        {
            Owner = owner;
            Data = data;
            Identifier = new Identifier((int)data["id"], Guid.Parse((string)data["guid"]));
            Read(data);
        }

        /// <summary>Copies the kind's own values from the file.</summary>
        internal virtual void Read(JObject data)
        {
        }

        /// <summary>The assembly this object belongs to, or null.</summary>
        public Assembly GetAssembly()
        {
            return Owner.Find(Data["assembly"]) as Assembly;
        }

        /// <summary>1002 for an assembly; the callers test no other value.</summary>
        public int GetClassType()
        {
            return this is Assembly ? 1002 : 0;
        }

        /// <summary>The "props" of the file in order: integers as int, other numbers as double,
        /// text as string, {X,Y,Z} objects as TeklaVector.</summary>
        public Dictionary<string, object> GetAllUserProperties()
        {
            var result = new Dictionary<string, object>();
            var props = Data["props"] as JObject;
            if (props == null)
                return result;
            foreach (JProperty p in props.Properties())
            {
                JToken v = p.Value;
                if (v.Type == JTokenType.Integer)
                    result[p.Name] = (int)v;
                else if (v.Type == JTokenType.Object)
                    result[p.Name] = new global::TeklaClient.TeklaVector((double)v["X"], (double)v["Y"], (double)v["Z"]);
                else
                    result[p.Name] = ((JValue)v).Value;
            }
            return result;
        }

        /// <summary>"Tekla.Structures.Model." + family + ":" + the file's "type".</summary>
        public override string ToString()
        {
            return "Tekla.Structures.Model." + Family + ":" + (string)Data["type"];
        }

        internal Solid ReadSolid()
        {
            return new Solid(Data["faces"]);
        }
    }

    public class Part : ModelObject
    {
        public string Class { get; set; }
        public string Name { get; set; }

        internal override void Read(JObject data)
        {
            Class = (string)data["class"];
            Name = (string)data["name"];
        }

        public Solid GetSolid()
        {
            return ReadSolid();
        }
    }

    public class Assembly : ModelObject
    {
        public ModelObject MainPart
        {
            get { return Owner.Find(Data["mainPart"]); }
        }

        public ModelObjectEnumerator GetSecondaries()
        {
            return new ModelObjectEnumerator(Owner.FindAll(Data["secondaries"]));
        }

        /// <summary>The outermost assembly above this one, or this one when it has no owner.</summary>
        public Assembly GetTopAssembly()
        {
            Assembly top = this;
            while (top.GetAssembly() != null)
                top = top.GetAssembly();
            return top;
        }
    }

    public abstract class BaseBolt : ModelObject
    {
    }

    public class BoltGroup : BaseBolt
    {
        public List<Point> BoltPositions { get; set; }

        internal override void Read(JObject data)
        {
            BoltPositions = data["boltPositions"].Select(ModelFile.ToPoint).ToList();
        }

        public Solid GetSolid()
        {
            return ReadSolid();
        }
    }

    public class Fitting : ModelObject
    {
        /// <summary>The part this fitting is fitted to.</summary>
        public ModelObject Father
        {
            get { return Owner.Find(Data["father"]); }
        }
    }

    /// <summary>A solid as faces (Tekla.Structures.Solid is a namespace, so the class lives here).</summary>
    public class Solid
    {
        private readonly List<Face> faces = new List<Face>();

        internal Solid(JToken faces)
        {
            if (faces == null)
                return;
            foreach (JToken face in faces)
                this.faces.Add(new Face(face.Select(loop => loop.Select(ModelFile.ToPoint).ToList()).ToList()));
        }

        public FaceEnumerator GetFaceEnumerator()
        {
            return new FaceEnumerator(this.faces);
        }
    }
}
