/*
 * Declares GeoHelper, an internal class in the Geo namespace with no members.
 */
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;
using TriangleNet.Geometry;

namespace TeklaClient.Geo
{
	internal class GeoHelper
	{
	}
}
