using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;

namespace TeklaClient.Sqlite
{
    /// <summary>
    /// Sqlite 数据库
    /// </summary>
    public class SqliteConnection
    {
        private string mDatabasePath { get; set; }
        private SQLiteConnection mDataConection { get; set; }
        /// <summary>
        /// 数据库连接
        /// </summary>
        public SQLiteConnection sqlDb { get { return mDataConection; } }
        /// <summary>
        /// One shared connection per process. Only the path given on the first call is used; later
        /// calls with another path still get the connection to the first file until destroy() runs or
        /// the shared instance is disposed.
        /// </summary>
        private static SqliteConnection instance_;
        
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="databasePath">Sqlite数据库文件路径</param>
        /// <returns></returns>
        public static SqliteConnection instance(string databasePath)
        {
            // A null or empty path yields null even when an instance already exists, so a caller
            // chaining .Add on the result gets a NullReferenceException.
            if (string.IsNullOrEmpty(databasePath)) return null;

            if (instance_ == null)
            {
                instance_ = new SqliteConnection(databasePath);
            }
            return instance_;
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public static void destroy()
        {
            if (instance_ != null)
            {
                // Closing before clearing lets the next instance() call open a new connection,
                // possibly to a different file.
                instance_.close();
                instance_ = null;
            }
        }
        /// <summary>
        /// 打开项目的IFC数据库：dbPath 文件夹下的 workid.sqlite，不与共享实例合用
        /// </summary>
        public static SqliteConnection GetIFCDbSql(string workid, string dbPath)
        {
            return new SqliteConnection(System.IO.Path.Combine(dbPath, workid + ".sqlite"));
        }
        /// <summary>
        /// 图纸数据库：共享实例，图纸表已建；尚未打开时为 null
        /// </summary>
        public static SqliteConnection GetDrawingDb()
        {
            if (instance_ != null)
                instance_.InitDrawing();
            return instance_;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="databasePath">Sqlite数据库文件路径</param>
        private SqliteConnection(string databasePath)
        {
            mDatabasePath = databasePath;
            init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            mDataConection = new SQLiteConnection(mDatabasePath);
            createTables();
        }
        /// <summary>
        /// 建表
        /// </summary>
        private void createTables()
        {
            mDataConection.CreateTable<model_property>();
            mDataConection.CreateTable<model_tree>();
            mDataConection.CreateTable<model_type>();
            mDataConection.CreateTable<model_drawing>();
            mDataConection.CreateTable<model_drawing_rvtid>();
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            mDataConection.Dispose();
            if (instance_ == this)
                instance_ = null;
        }
        /// <summary>
        /// 批量添加
        /// </summary>
        public int BulkInsertAll<T>(List<T> list)
        {
            return mDataConection.InsertAll(list);
        }
        /// <summary>
        /// 查询
        /// </summary>
        public List<T> FindWithQuery<T>(string sql) where T : new()
        {
            return mDataConection.Query<T>(sql);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void close()
        {
            mDataConection.Close();
        }

        /// <summary>
        /// 开始操作
        /// </summary>
        public void begin()
        {
            
        }
        /// <summary>
        /// 结束
        /// </summary>
        public void end()
        {
            
        }
        /// <summary>
        /// 添加 属性 数据
        /// </summary>
        /// <param name="m">model_property</param>
        /// <returns>是否执行成功</returns>
        public bool Add(model_property m)
        {
            if (mDataConection == null) return false;
           
            // Insert returns the number of rows added; zero maps to false.
            int count = mDataConection.Insert(m);
            SqliteConnection.instance(mDatabasePath).end();

            return count > 0;
        }
        /// <summary>
        /// 添加 模型树数据
        /// </summary>
        /// <param name="m">model_tree</param>
        /// <returns>是否执行成功</returns>
        public bool Add(model_tree m)
        {
            if (mDataConection == null) return false;

            int count = mDataConection.Insert(m);
            SqliteConnection.instance(mDatabasePath).end();

            return count > 0;
        }
        /// <summary>
        /// 添加 模型树类型数据
        /// </summary>
        /// <param name="m">model_type</param>
        /// <returns>是否执行成功</returns>
        public bool Add(model_type m)
        {
            if (mDataConection == null) return false;

            int count = mDataConection.Insert(m);
            SqliteConnection.instance(mDatabasePath).end();

            return count > 0;
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>返回结果集</returns>
        public List<model_property> Query(string sql)
        {
            if (mDataConection == null) return null;
           
            // Result columns are matched to model_property members by name. Returns null, not an
            // empty list, when no connection exists.
            return mDataConection.Query<model_property>(sql);
        }
        /// <summary>
        /// 添加 图纸数据
        /// </summary>
        /// <param name="m">model_drawing</param>
        /// <returns>是否执行成功</returns>
        public bool Add(model_drawing m)
        {
            if (mDataConection == null) return false;

            int count = mDataConection.Insert(m);
            SqliteConnection.instance(mDatabasePath).end();

            return count > 0;
        }
        /// <summary>
        /// 添加 图纸Revit ID数据
        /// </summary>
        /// <param name="m">model_drawing_rvtid</param>
        /// <returns>是否执行成功</returns>
        public bool Add(model_drawing_rvtid m)
        {
            if (mDataConection == null) return false;

            int count = mDataConection.Insert(m);
            SqliteConnection.instance(mDatabasePath).end();

            return count > 0;
        }
        /// <summary>
        /// 初始化 图纸
        /// </summary>
        /// <returns>是否执行成功</returns>
        public bool InitDrawing()
        {
            if (mDataConection == null) return false;
            // CreateTable creates each table if it is missing and adds missing columns to an
            // existing one, leaving stored rows in place.
            mDataConection.CreateTable<model_drawing>();
            mDataConection.CreateTable<model_drawing_rvtid>();

            return true;
        }
    }
}
