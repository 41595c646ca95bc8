/*
 * Creates, clears and reads the tables of the project's SQLite database. InitProjLocalIFCDB must
 * run before GetModelPartPos or GetModelPartType, because both query the connection it keeps in
 * the static db field. The delete methods work on whatever connection they are given.
 */
using SQLite;

namespace TeklaClient.Sqlite
{
    /// <summary>
    /// Table upkeep of the project's local database.
    /// </summary>
    public static class DBHelp
    {
        /// <summary>
        /// The database the last InitProjLocalIFCDB prepared; GetModelPartPos and GetModelPartType
        /// read it.
        /// </summary>
        private static SQLiteConnection db;

        public static void InitProjLocalIFCDB(SQLiteConnection sqlDb, Mode mode, string workid, int isAdd, int languageType)
        {
            // The field is static, so a later call sends every later lookup to the new connection.
            db = sqlDb;
            // sqlite-net's CreateTable makes a missing table and adds missing columns, and it
            // keeps rows already there.
            sqlDb.CreateTable<model_tree>();
            sqlDb.CreateTable<model_property>();
            sqlDb.CreateTable<model_metaobj>();
        }

        public static void deletetree(SQLiteConnection sqlDb)
        {
            sqlDb.DeleteAll<model_tree>();
        }

        public static void deleteproperty(SQLiteConnection sqlDb)
        {
            sqlDb.DeleteAll<model_property>();
        }

        public static void deletePropertyByModelID(SQLiteConnection sqlDb, string modelobject_guid)
        {
            // The parameter removes only that object's rows, and an unknown guid removes none.
            sqlDb.Execute("delete from model_property where modelobject_guid = ?", modelobject_guid);
        }

        public static void deletedrawing(SQLiteConnection sqlDb)
        {
            sqlDb.DeleteAll<model_drawing>();
        }

        public static void deletedrawing_rvtid(SQLiteConnection sqlDb)
        {
            sqlDb.DeleteAll<model_drawing_rvtid>();
        }

        public static string GetModelPartPos(string modelobject_guid)
        {
            return GetProperty(modelobject_guid, "PartPos");
        }

        public static string GetModelPartType(string modelobject_guid)
        {
            return GetProperty(modelobject_guid, "PartType");
        }

        private static string GetProperty(string modelobject_guid, string property_diyname)
        {
            // With no matching row this gives null. With several matching rows, only the first
            // value found comes back.
            return db.ExecuteScalar<string>("select property_value from model_property where modelobject_guid = ? and property_diyname = ?", modelobject_guid, property_diyname);
        }
    }
}
