using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using TriangleNet.Geometry;
using log4net;
using TriangleNet.Meshing.Algorithm;
using TriangleNet.Topology;
using Tekla.Structures.Model;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures;
using TeklaClient.Drawing;
using Tekla.Structures.Solid;
using TeklaClient.Geo;

namespace TeklaClient.Entry
{
	/// <summary>
	/// One exported object, made up of an Id and the mesh groups it contains.
	/// </summary>
	public class ObjEntry
	{
		/// <summary>
		/// This public field starts out null until it is assigned, so check it before iterating.
		/// </summary>
		public List<ObjEntryItem> ListObjEntryItem;

		public string Id { get; set; }
	}
}
