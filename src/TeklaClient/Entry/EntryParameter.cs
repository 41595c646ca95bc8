/*
 * Holds the settings of one export run as public fields and properties: input and output paths, a
 * Mode, many int flags and levels, and bool visibility switches. tractionPart, aEntryItem,
 * exportState and baseinfo each get a new object per instance, so they start non-null.
 */
namespace TeklaClient.Entry
{
	public class EntryParameter
	{
		public string inputPath;

		public string outputPath;

		public Mode doMode;

		public int maxIndexCount;

		public int languageType;

		public int vertexNormal;

		public int isExportLines;

		public int selectLevel;

		public bool isPlugin;

		/// <summary>
		/// This field has no initializer, so it stays null until a caller assigns it.
		/// </summary>
		public ConvertInfoTools.ConvertInfo convertInfoModel;
		public string fileName;
		public int selectModel;

		public string drawingAssemblyPath;

		public int isExportInquire;
		public bool isBoltsVisible;
		public bool isRebarsVisible;

		public int drawing { get; set; }

		public int isExportDwg { get; set; }

		public int isGrid { get; set; }

		public TractionPart tractionPart = new TractionPart();

		public int performent;

		public int lookType;

		public System.Collections.Generic.List<EntryItem> aEntryItem = new System.Collections.Generic.List<EntryItem>();

		public ExportState exportState = new ExportState();

		public int maximumLimit;

		public string currPath;

		public BaseInfo baseinfo = new BaseInfo();

		public string RworkingFolder;

		public string RmodelName;
	}
}
