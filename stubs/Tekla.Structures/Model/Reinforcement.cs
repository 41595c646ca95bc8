// Stand-in for the host's Open API (written for this project, not the host's code).
// Reinforcing bars and rebar sets read from the model file (format: see Model.cs).
using System.Collections;
using Newtonsoft.Json.Linq;

namespace Tekla.Structures.Model
{
    /// <summary>The family of RebarGroup and SingleRebar.</summary>
    public abstract class Reinforcement : ModelObject
    {
        internal override string Family
        {
            get { return "Reinforcement"; }
        }

        public Solid GetSolid()
        {
            return ReadSolid();
        }

        /// <summary>The file gives only how many bars there are, so the entries are empty.</summary>
        public ArrayList GetReinforcingBars()
        {
            return new ArrayList(new object[(int?)Data["reinforcingBars"] ?? 0]);
        }

        /// <summary>As GetReinforcingBars, counted from the file's "rebarGroups".</summary>
        public ArrayList GetReinforcingBarsAsRebarGroups()
        {
            return new ArrayList(new object[(int?)Data["rebarGroups"] ?? 0]);
        }
    }

    public class RebarGroup : Reinforcement
    {
        public enum ExcludeTypeEnum { NONE, FIRST, LAST, BOTH }

        public enum SpacingTypeEnum { EXACT_SPACING, EXACT_NUMBER, TARGET_SPACING }

        public enum OffsetTypeEnum { COVER_THICKNESS, LEG_LENGTH }

        public string Class { get; set; }
        public string Grade { get; set; }
        public string Name { get; set; }
        public string Size { get; set; }
        public string Prefix { get; set; }
        public ArrayList RadiusValues { get; set; }
        public ArrayList OnPlaneOffsets { get; set; }
        public int StartNumber { get; set; }
        public RebarHookData StartHook { get; set; }
        public RebarHookData EndHook { get; set; }
        public ExcludeTypeEnum ExcludeType { get; set; }
        public SpacingTypeEnum SpacingType { get; set; }
        public double StartPointOffsetValue { get; set; }
        public double EndPointOffsetValue { get; set; }
        public OffsetTypeEnum StartPointOffsetType { get; set; }
        public OffsetTypeEnum EndPointOffsetType { get; set; }
        public double FromPlaneOffset { get; set; }

        internal override void Read(JObject data)
        {
            Class = (string)data["class"];
            Grade = (string)data["grade"];
            Name = (string)data["name"];
            Size = (string)data["size"];
            Prefix = (string)data["prefix"];
            RadiusValues = ModelFile.ToNumbers(data["radiusValues"]);
            OnPlaneOffsets = ModelFile.ToNumbers(data["onPlaneOffsets"]);
            StartNumber = (int)data["startNumber"];
            StartHook = data["startHook"].ToObject<RebarHookData>();
            EndHook = data["endHook"].ToObject<RebarHookData>();
            ExcludeType = data["excludeType"].ToObject<ExcludeTypeEnum>();
            SpacingType = data["spacingType"].ToObject<SpacingTypeEnum>();
            StartPointOffsetValue = (double)data["startPointOffsetValue"];
            EndPointOffsetValue = (double)data["endPointOffsetValue"];
            StartPointOffsetType = data["startPointOffsetType"].ToObject<OffsetTypeEnum>();
            EndPointOffsetType = data["endPointOffsetType"].ToObject<OffsetTypeEnum>();
            FromPlaneOffset = (double)data["fromPlaneOffset"];
        }
    }

    public class SingleRebar : Reinforcement
    {
    }

    /// <summary>The hook at one end of a bar.</summary>
    public class RebarHookData
    {
        public enum HookShapeEnum { NO_HOOK, HOOK_90, HOOK_135, HOOK_180 }

        public HookShapeEnum Shape { get; set; }
        public double Angle { get; set; }
        public double Radius { get; set; }
        public double Length { get; set; }
    }

    public class RebarSet : ModelObject
    {
        public string Class { get; set; }
        public string Grade { get; set; }
        public string Name { get; set; }
        public string Size { get; set; }
        public string Prefix { get; set; }
        public ArrayList RadiusValues { get; set; }
        public int StartNumber { get; set; }

        internal override void Read(JObject data)
        {
            Class = (string)data["class"];
            Grade = (string)data["grade"];
            Name = (string)data["name"];
            Size = (string)data["size"];
            Prefix = (string)data["prefix"];
            RadiusValues = ModelFile.ToNumbers(data["radiusValues"]);
            StartNumber = (int)data["startNumber"];
        }

        /// <summary>The bars of the set.</summary>
        public ModelObjectEnumerator GetReinforcements()
        {
            return new ModelObjectEnumerator(Owner.FindAll(Data["bars"]));
        }

        public int GetDesignedRebarGroupAmount()
        {
            return (int)Data["designedRebarGroupAmount"];
        }

        public int GetDesignedRebarAmount()
        {
            return (int)Data["designedRebarAmount"];
        }
    }
}
