/*
 * Snapshots a Tekla RebarGroup's settings into plain properties. GetProperties copies grade, name,
 * size, class and prefix as they are. It turns the other numbers and enums into their ToString
 * text and keeps the two hook settings as Tekla objects. For the radius and on-plane offset lists,
 * it stores only how many items each holds, not the values themselves.
 */
using System;
using System.Runtime.CompilerServices;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;

namespace TeklaClient.Attribute
{
    public class RebarGroupAttr
    {
        private string _grade;
        private string _name;
        private string _size;
        private string _radiusValues;
        private string _class;
        private string _prefix;
        private string _startNo;
        /// <summary>
        /// The only fields that are not strings; they hold Tekla's RebarHookData as GetProperties
        /// received it.
        /// </summary>
        private RebarHookData _startHook;
        private RebarHookData _endHook;
        private string _excludeType;
        private string _spacingType;
        private string _startPointOffsetValue;
        private string _endPointOffsetValue;
        private string _startPointOffsetType;
        private string _endPointOffsetType;
        private string _fromPlaneOffset;
        private string _onPlaneOffsets;
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        public string RadiusValues
        {
            get { return _radiusValues; }
            set { _radiusValues = value; }
        }
        public string Class
        {
            get { return _class; }
            set { _class = value; }
        }
        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }
        public string StartNo
        {
            get { return _startNo; }
            set { _startNo = value; }
        }
        public RebarHookData StartHook
        {
            get { return _startHook; }
            set { _startHook = value; }
        }
        public RebarHookData EndHook
        {
            get { return _endHook; }
            set { _endHook = value; }
        }
        public string ExcludeType
        {
            get { return _excludeType; }
            set { _excludeType = value; }
        }
        public string SpacingType
        {
            get { return _spacingType; }
            set { _spacingType = value; }
        }
        public string StartPointOffsetValue
        {
            get { return _startPointOffsetValue; }
            set { _startPointOffsetValue = value; }
        }
        public string EndPointOffsetValue
        {
            get { return _endPointOffsetValue; }
            set { _endPointOffsetValue = value; }
        }
        public string StartPointOffsetType
        {
            get { return _startPointOffsetType; }
            set { _startPointOffsetType = value; }
        }
        public string EndPointOffsetType
        {
            get { return _endPointOffsetType; }
            set { _endPointOffsetType = value; }
        }
        public string FromPlaneOffset
        {
            get { return _fromPlaneOffset; }
            set { _fromPlaneOffset = value; }
        }
        public string OnPlaneOffsets
        {
            get { return _onPlaneOffsets; }
            set { _onPlaneOffsets = value; }
        }
        /// <summary>
        /// Until this runs, every string property is null. Each call overwrites all fields from the
        /// given group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetProperties(RebarGroup reGroup)
        {
            Class = reGroup.Class;
            Grade = reGroup.Grade;
            Name = reGroup.Name;
            Size = reGroup.Size;
            // Example: three radius values give "3"; the values themselves are not kept.
            RadiusValues = reGroup.RadiusValues.Count.ToString();
            Prefix = reGroup.Prefix;
            StartNo = reGroup.StartNumber.ToString();
            StartHook = reGroup.StartHook;
            EndHook = reGroup.EndHook;
            ExcludeType = reGroup.ExcludeType.ToString();
            SpacingType = reGroup.SpacingType.ToString();
            // For a number, ToString uses the current culture, so the decimal separator in these
            // texts can differ between machines.
            StartPointOffsetValue = reGroup.StartPointOffsetValue.ToString();
            EndPointOffsetValue = reGroup.EndPointOffsetValue.ToString();
            StartPointOffsetType = reGroup.StartPointOffsetType.ToString();
            EndPointOffsetType = reGroup.EndPointOffsetType.ToString();
            FromPlaneOffset = reGroup.FromPlaneOffset.ToString();
            // Like RadiusValues, only the count is kept; two offsets give "2".
            OnPlaneOffsets = reGroup.OnPlaneOffsets.Count.ToString();
        }
    }
}
