/*
 * Keeps one ObjEntry per path in a static ConcurrentDictionary that every caller shares.
 * CreateObject makes the folder and returns the entry for that path. On the first call for a path
 * it adds a new entry with an empty item list, and later calls with the same string return that
 * same instance. getEntity looks up that entry and returns the first face from its items.
 */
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
	public class ObjEntry
	{
		public List<ObjEntryItem> ListObjEntryItem;

		public string Id { get; set; }

		public Dictionary<string, ObjEntryItem> dicData = new Dictionary<string, ObjEntryItem>();

		private static System.Collections.Concurrent.ConcurrentDictionary<string, ObjEntry> entries = new System.Collections.Concurrent.ConcurrentDictionary<string, ObjEntry>();

		/// <summary>
		/// The entry of the object exported under currPath, whose folder it makes.
		/// </summary>
		public static ObjEntry CreateObject(BaseInfo baseinfo, string currPath)
		{
			// This runs on every call, even when the entry already exists. CreateDirectory does
			// nothing when the folder is already there.
			System.IO.Directory.CreateDirectory(currPath);
			// Keys are compared as exact strings, so "out\a" and "out\a\" get separate entries.
			return entries.GetOrAdd(currPath, path => new ObjEntry { Id = path, ListObjEntryItem = new List<ObjEntryItem>() });
		}

		/// <summary>
		/// The first face of the entry made for path, or null.
		/// </summary>
		public static ObjEntryFItem getEntity(string path)
		{
			ObjEntry entry;
			if (!entries.TryGetValue(path, out entry))
				return null;
			// Items whose listF is null or empty are skipped. An entry that CreateObject has only
			// just made has no items, so the method returns null for it.
			foreach (ObjEntryItem item in entry.ListObjEntryItem)
				if (item.listF != null && item.listF.Count > 0)
					return item.listF[0];
			return null;
		}
	}
}
