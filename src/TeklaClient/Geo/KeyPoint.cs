namespace TeklaClient.Geo
{
	/// <summary>
	/// A 3D point held as private x, y and z doubles.
	/// </summary>
	internal class KeyPoint
	{
		private double x;

		private double y;

		private double z;
	}
}
