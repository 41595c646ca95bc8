namespace TeklaClient.Geo
{
	/// <summary>
	/// A 3D point held as x, y and z doubles. Points with equal coordinates are equal.
	/// </summary>
	internal class KeyPoint
	{
		internal double x;

		internal double y;

		internal double z;

		internal KeyPoint(double x, double y, double z)
		{
			// Adding 0.0 turns -0.0 into 0.0, so both hash alike.
			this.x = x + 0.0;
			this.y = y + 0.0;
			this.z = z + 0.0;
		}

		public override bool Equals(object obj)
		{
			KeyPoint other = obj as KeyPoint;
			return other != null && other.x == x && other.y == y && other.z == z;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() * 31) ^ (z.GetHashCode() * 961);
		}
	}
}
