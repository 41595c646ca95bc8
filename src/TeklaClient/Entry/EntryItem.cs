using System.Collections.Generic;

namespace TeklaClient.Entry
{
	/// <summary>
	/// One attribute entry of an exported object: its type, code, GUID name and attributes.
	/// </summary>
	public class EntryItem
	{
		public string code;

		public Dictionary<string, object> attribute;

		public short type;

		public string guid_name;
	}
}
