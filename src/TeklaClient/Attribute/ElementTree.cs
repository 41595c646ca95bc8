/*
 * Carries one tree node from DbExporter's overloads to GetTreeSql: name, id, parent id, and a
 * level that GetTreeSql sets only for roots.
 */
using System;


namespace TeklaClient.Attribute
{
    public class ElementTree
    {
        private string _name;
        private string _id;
        private string _parentId;
		private int _levelId;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

		public int LevelId
		{
			get { return _levelId; }
			set { _levelId = value; }
		}
	}
}
