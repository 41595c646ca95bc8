/*
 * Declares DrawingTrans, which holds one private Exporter field and has no methods.
 */
using log4net;
using TeklaClient.Entry;

namespace TeklaClient.Drawing
{
	public class DrawingTrans
	{
		private Exporter exporter;
	}
}
