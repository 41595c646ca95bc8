/*
 * Holds one object's exported attributes: an id and a list of named values, each tagged with a
 * property set name. DbExporter's property tasks fill the list and rename entries in place.
 * GetAttrsSql then turns each entry with a non-blank value into one property row, using the set
 * name as property_class.
 */
using System;
using System.Collections.Generic;

namespace TeklaClient.Attribute
{
    public class ElementAttribute
    {
        private string _id;
        private List<ElementAttributeItem> _listAttrs;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public List<ElementAttributeItem> ListAttrs
        {
            get { return _listAttrs; }
            set { _listAttrs = value; }
        }
    }

    public class ElementAttributeItem
    {
        private string _name;
        private string _displayValue;
        private string _propertySetName;


        public ElementAttributeItem() { }
        public ElementAttributeItem(string name,string value,string PropertySetName)
        {
            this._name = name;
            this._displayValue = value;
            this._propertySetName = PropertySetName;
        }
      
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string DisplayValue
        {
            get { return _displayValue; }
            set { _displayValue = value; }
        }

        public string PropertySetName
        {
            get { return _propertySetName; }
            set { _propertySetName = value; }
        }
    }
}
