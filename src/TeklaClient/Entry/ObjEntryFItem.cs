/*
 * Describes one face by three vertex indices, a face normal vector and three normal indices.
 */
namespace TeklaClient.Entry
{
	public class ObjEntryFItem
	{
		public int Index1 { get; set; }

		public int Index2 { get; set; }

		public int Index3 { get; set; }

		public Tekla.Structures.Geometry3d.Vector VnFace { get; set; }

		public int Vn_Index1 { get; set; }

		public int Vn_Index2 { get; set; }

		public int Vn_Index3 { get; set; }
	}
}
