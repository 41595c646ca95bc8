using SQLite;
namespace TeklaClient.Sqlite
{
    /// <summary>
    /// With no Table attribute, SQLite-net names each table after its class. AutoIncrement ids are
    /// assigned on insert.
    /// </summary>
    public class model_drawing
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string name { get; set; }
        public string fileName { get; set; }
        public string type { get; set; }
        public string guid { get; set; }
    }
    public class model_drawing_rvtid
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string drawguid { get; set; }
        public string revitId { get; set; }
    }
    public class model_tree
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string glid { get; set; }
        public string pGlid { get; set; }
        public int level { get; set; }
        public string name { get; set; }
        public string externalId { get; set; }
        public string groupname { get; set; }
    }
    /// <summary>
    /// Has the same columns as model_tree but is stored in its own table.
    /// </summary>
    public class model_type
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string glid { get; set; }
        public string pGlid { get; set; }
        public int level { get; set; }
        public string name { get; set; }
        public string externalId { get; set; }
        public string groupname { get; set; }
    }
}
