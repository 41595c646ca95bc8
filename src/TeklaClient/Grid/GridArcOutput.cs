/*
 * Holds one labelled grid arc: label name and side, radius, center point, start and end angles,
 * and start and end points.
 */
namespace TeklaClient.Grid
{
	public class GridArcOutput
	{
		public string LabelName { get; set; }

		public LabelSide LabelSide { get; set; }

		public double Radius { get; set; }

		public XY CenterPoint { get; set; }

		public double StartAngle { get; set; }

		public double EndAngle { get; set; }

		public XY StartPoint { get; set; }

		public XY EndPoint { get; set; }
	}
}
