using System.Collections.Concurrent;
using Tekla.Structures.Model;

namespace TeklaClient.Entry
{
	/// <summary>
	/// Gives each exported object a serial number and keeps the object ids recorded against them.
	/// </summary>
	public class TractionPart
	{
		public ConcurrentDictionary<string, string> IdList = new ConcurrentDictionary<string, string>();

		private ConcurrentDictionary<int, string> serialNumbers = new ConcurrentDictionary<int, string>();

		/// <summary>
		/// The first object asked for gets "1", the next new one "2"; an object keeps its number.
		/// </summary>
		public string GetSerialNumber(ModelObject modelObject)
		{
			lock (serialNumbers)
			{
				return serialNumbers.GetOrAdd(modelObject.Identifier.ID, id => (serialNumbers.Count + 1).ToString());
			}
		}
	}

	public class ExportState
	{
		public int exportNum;
	}

	public class BaseInfo
	{
		public string Remark;
	}
}
