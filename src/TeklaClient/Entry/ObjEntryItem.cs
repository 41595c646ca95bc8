/*
 * Groups vertex strings, normal strings, faces and edge vertices under an Id and a UseMtlStr. All
 * four lists start null.
 */
using System.Collections.Generic;

namespace TeklaClient.Entry
{
	public class ObjEntryItem
	{
		public List<string> listV;

		public List<string> listVn;

		public List<ObjEntryFItem> listF;

		public List<string> listEdgeV;

		public string Id { get; set; }

		public string UseMtlStr { get; set; }
	}
}
