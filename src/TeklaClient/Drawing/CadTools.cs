/*
 * Declares CadTools, a public class in the drawing namespace with no fields or methods.
 */
using Microsoft.Win32;
using TeklaClient.Entry;

namespace TeklaClient.Drawing
{
	public class CadTools
	{
	}
}
