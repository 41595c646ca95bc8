/*
 * Plain row classes that sqlite-net maps to SQLite tables: each class becomes a table of its own
 * name and each property a column, strings as TEXT and ints as INTEGER. Every class has an int id
 * marked PrimaryKey and AutoIncrement, which SQLite assigns on insert and sqlite-net writes back
 * into the object.
 */
using SQLite;
namespace TeklaClient.Sqlite
{
    /// <summary>
    /// The integer columns come in two groups, drawing_ and model_, each with the same seven
    /// suffixes from already to sum.
    /// </summary>
    public class model_drawing
    {
        /// <summary>
        /// Leave id at 0 when inserting; sqlite-net leaves an auto-increment key out of the insert
        /// and replaces it with the generated value.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string name { get; set; }
        public string fileName { get; set; }
        public string type { get; set; }
        public string guid { get; set; }
        public string _id { get; set; }
        public string file_name { get; set; }
        public string file_path { get; set; }
        public string description { get; set; }
        public string folder_path { get; set; }
        public string source_id { get; set; }
        public string sub_collection_name { get; set; }
        public int drawing_already { get; set; }
        public int drawing_cancel { get; set; }
        public int drawing_display { get; set; }
        public int drawing_end { get; set; }
        public int drawing_fail { get; set; }
        public int drawing_status { get; set; }
        public int drawing_sum { get; set; }
        public int model_already { get; set; }
        public int model_cancel { get; set; }
        public int model_display { get; set; }
        public int model_end { get; set; }
        public int model_fail { get; set; }
        public int model_status { get; set; }
        public int model_sum { get; set; }
    }
    public class model_drawing_rvtid
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string drawguid { get; set; }
        public string revitId { get; set; }
        /// <summary>
        /// revitId and rvt_id are separate columns, so a value stored in one is not mirrored in the
        /// other.
        /// </summary>
        public string rvt_id { get; set; }
        public string tekla_guid { get; set; }
    }
    /// <summary>
    /// Its first seven columns repeat model_type's names and types, followed by guid, class, naming
    /// and file columns.
    /// </summary>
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
        public string modelobject_guid { get; set; }
        public string parent_guid { get; set; }
        public string modelobject_class { get; set; }
        public string modelobject_diyname { get; set; }
        public string level_node { get; set; }
        public string filename { get; set; }
    }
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
    /// <summary>
    /// One property of one model object.
    /// </summary>
    public class model_property
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        /// <summary>
        /// Every value is stored as text, and one object guid spans as many rows as it has
        /// properties.
        /// </summary>
        public string modelobject_guid { get; set; }
        public string modelobject_proj { get; set; }
        public string modelobject_class { get; set; }
        public string property_class { get; set; }
        public string property_diyname { get; set; }
        public string property_value { get; set; }
    }
    /// <summary>
    /// A model object by guid and the name of its type property.
    /// </summary>
    public class model_metaobj
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        /// <summary>
        /// Nothing here makes modelobject_guid unique, so the table can hold several rows for one
        /// guid.
        /// </summary>
        public string modelobject_guid { get; set; }
        public string modelobject_diyname { get; set; }
    }
}
