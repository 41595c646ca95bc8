namespace TeklaClient.Geo.DXFEntity
{
	/// <summary>
	/// A plain drawing point.
	/// </summary>
	public class BasicPoint
	{
		public double x;

		public double y;

		public double z;

		public BasicPoint(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
