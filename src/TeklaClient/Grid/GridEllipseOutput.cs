/*
 * Holds one labelled grid ellipse with separate X and Y radii, a center point, start and end
 * angles, and start and end points.
 */
namespace TeklaClient.Grid
{
	public class GridEllipseOutput
	{
		public string LabelName { get; set; }

		public LabelSide LabelSide { get; set; }

		public double RadiusX { get; set; }

		public double RadiusY { get; set; }

		public XY CenterPoint { get; set; }

		public double StartAngle { get; set; }

		public double EndAngle { get; set; }

		public XY StartPoint { get; set; }

		public XY EndPoint { get; set; }
	}
}
