/*
 * Snapshots a Tekla RebarSet's basic settings as strings. GetProperties copies class, grade, name,
 * size and prefix, stores the start number as text, and keeps only the count of radius values. It
 * has the same fields as RebarGroupAttr, minus hooks, spacing and offsets.
 */
using System;
using System.Runtime.CompilerServices;
using Tekla.Structures.Model;

namespace TeklaClient.Attribute
{
    public class RebarSetAttr
    {
        private string _grade;
        private string _name;
        private string _size;
        private string _radiusValues;
        private string _class;
        private string _prefix;
        private string _startNo;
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
        /// <summary>
        /// Every property is null until this runs, and each call overwrites them all.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetProperties(RebarSet reSet)
        {

            Class = reSet.Class;

            Grade = reSet.Grade;
            Name = reSet.Name;
            Size = reSet.Size;

            // Example: two radius values give "2"; the values themselves are not kept.
            RadiusValues = reSet.RadiusValues.Count.ToString();
            Prefix = reSet.Prefix;
            StartNo = reSet.StartNumber.ToString();
        }

    }
}
