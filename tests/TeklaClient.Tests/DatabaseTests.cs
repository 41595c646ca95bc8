/*
 * Tests for the SQLite side of the export. Program.ExportTree and DbExporter write the model_tree,
 * model_property and drawing tables, and each test reads the rows back through sqlite-net. Objects
 * come from the sample model through Sample, and each test uses a fresh temporary folder. The
 * DbExporter and drawing tests end with Destroy or SqliteConnection.destroy, so the shared
 * connection does not carry over into the next test. Parallel runs are turned off for the
 * assembly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using TeklaClient.Attribute;
using TeklaClient.Sqlite;
using Xunit;

namespace TeklaClient.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Gives one object's property rows as a name-to-value map. Rows are keyed by the object's
        /// numeric ID as text (object 101 is looked up as "101"), not by its GUID. ToDictionary
        /// throws on a repeated property name, so each caller also checks that no property is
        /// stored twice for an object.
        /// </summary>
        private static Dictionary<string, string> Properties(SQLiteConnection db, int id)
        {
            return db.Query<model_property>("select * from model_property where modelobject_guid = ?", id.ToString()).ToDictionary(p => p.property_diyname, p => p.property_value);
        }

        [Fact]
        public void ExportTree_InIfcModeStoresTheTreeAndTheRenamedProperties()
        {
            var entryParameter = Sample.NewParameter();
            // The assembly of a selected part and a grid selected as well: neither gives a second row.
            var selected = Sample.Selected();
            selected.Add(Sample.Object(100));
            selected.Add(Sample.Object(500));

            // ExportTree returns the path of the SQLite file it wrote, and the test opens that
            // file with its own connection.
            string file = Program.ExportTree(selected, entryParameter);

            using (var db = new SQLiteConnection(file))
            {
                var tree = db.Table<model_tree>().ToList().ToDictionary(t => t.modelobject_guid);
                // Seven tree rows in all. A top-level object has parent "0": assembly 100 is
                // parent of parts 101 and 102, while part 103 stands at the top.
                Assert.Equal(7, tree.Count);
                Assert.Equal("0", tree["100"].parent_guid);
                Assert.Equal("100", tree["101"].parent_guid);
                Assert.Equal("100", tree["102"].parent_guid);
                Assert.Equal("0", tree["103"].parent_guid);
                Assert.Equal("Assembly", tree["100"].modelobject_class);
                // In IFC mode the host's names are rewritten. Compared with the Tekla-mode test on
                // the same sample, the part's Name COLUMN is stored as PartClass and its
                // AssemblyPosName Column as PartType, while AssemblyPos keeps P1.
                var part = Properties(db, 101);
                Assert.Equal("P1", part["AssemblyPos"]);
                Assert.Equal("COLUMN", part["PartClass"]);
                Assert.Equal("Column", part["PartType"]);
                // model_guid holds the host GUID, while the row key holds the numeric ID.
                Assert.Equal(Sample.Object(101).Identifier.GUID.ToString(), part["model_guid"]);
                // The corner point is stored as JSON object text, so only its opening is checked.
                Assert.StartsWith("{\"X\":", part["minCornerPoint"]);
                var assembly = Properties(db, 100);
                Assert.Equal("A1", assembly["AssemblyPos"]);
                Assert.Equal("COLUMN", assembly["PartClass"]);
                Assert.Equal("Column", assembly["PartType"]);
                // Bolt and bar counts are stored as numbers in text: two bolts for 200, four bars
                // for 300 and two designed bars for 400.
                Assert.Equal("2", Properties(db, 200)["Bolts"]);
                Assert.Equal("4", Properties(db, 300)["Rebars"]);
                Assert.Equal("2", Properties(db, 400)["DesignedRebarCount"]);
            }
        }

        [Fact]
        public void ExportTree_InTeklaModeKeepsTheHostsNames()
        {
            var entryParameter = Sample.NewParameter();
            // Tekla mode turns off the renaming checked in the IFC test, so Name and
            // AssemblyPosName keep their host names.
            entryParameter.doMode = Mode.Tekla;

            string file = Program.ExportTree(Sample.Selected(), entryParameter);

            using (var db = new SQLiteConnection(file))
            {
                var part = Properties(db, 101);
                Assert.Equal("P1", part["AssemblyPos"]);
                Assert.Equal("Column", part["AssemblyPosName"]);
                Assert.Equal("COLUMN", part["Name"]);
                Assert.Equal("B1", Properties(db, 200)["AssemblyPos"]);
            }
        }

        [Fact]
        public void CommitDb_tree_WaitsForThePropertiesStillBeingGathered()
        {
            var dbExporter = new DbExporter();
            // InitDb returns true once the database is ready. The reads below go through
            // dbExporter.mSql.
            Assert.True(dbExporter.InitDb("work", Sample.NewFolder(), Mode.IFC, 0, 0));
            var part = (Tekla.Structures.Model.Part)Sample.Object(103);
            // On an exclusive scheduler the property task cannot start by itself before the commit.
            var scheduler = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;
            // The same number 1 is passed to both calls. Wait blocks the test until the outer
            // task, commit included, has finished.
            Task.Factory.StartNew(() =>
            {
                dbExporter.GetTreeDateAndAttrs(1, part, null);
                dbExporter.CommitDb_tree(1);
            }, CancellationToken.None, TaskCreationOptions.None, scheduler).Wait();

            // Read before Destroy, which disposes the connection this query goes through. If the
            // property task were still queued, AssemblyPos P3 would be missing here.
            var properties = Properties(dbExporter.mSql.sqlDb, 103);
            dbExporter.Destroy();
            Assert.Equal("P3", properties["AssemblyPos"]);
        }

        [Fact]
        public void GetAssemblyPos_RebuildsThePositionAndClassOfListedParts()
        {
            string folder = Sample.NewFolder();
            var dbExporter = new DbExporter();
            Assert.True(dbExporter.InitDb("work", folder, Mode.IFC, 0, 0));
            var db = dbExporter.mSql.sqlDb;
            // Object 7 has a GUID, a position and a type, while object 8 has only a position. Both
            // are Part rows, and each gets a metaobj row named Name.
            foreach (var row in new[] { new[] { "7", "model_guid", "g7" }, new[] { "7", "PartPos", "P7" }, new[] { "7", "PartType", "Beam" }, new[] { "8", "PartPos", "P8" } })
                db.Insert(new model_property { modelobject_guid = row[0], modelobject_class = "Tekla.Structures.Model.Part", property_diyname = row[1], property_value = row[2] });
            db.Insert(new model_metaobj { modelobject_guid = "7", modelobject_diyname = "Name" });
            db.Insert(new model_metaobj { modelobject_guid = "8", modelobject_diyname = "Name" });

            var rows = dbExporter.GetAssemblyPos();
            dbExporter.Destroy();

            // Only object 7 yields rows, in this order: PartPos P7 becomes AssemblyPos and
            // PartType Beam becomes PartClass. Object 8, lacking model_guid and PartType, is left
            // out.
            Assert.Equal(new[] { "7:AssemblyPos:P7", "7:PartClass:Beam" }, rows.Select(r => r.modelobject_guid + ":" + r.property_diyname + ":" + r.property_value).ToArray());
        }

        [Fact]
        public void CommitDb_drawing_RecordsDrawingsAndTheirIds()
        {
            string file = Path.Combine(Sample.NewFolder(), "1.sqlite");
            // Before any connection exists, an empty path gives null instead of opening a
            // database.
            Assert.Null(SqliteConnection.instance(""));
            // The exporter is given no path. The rows are read back below through the singleton
            // opened here on this file.
            SqliteConnection.instance(file);
            var dbExporter = new DbExporter();
            dbExporter.InitDrawing();
            dbExporter.AddModel_drawing(new model_drawing { _id = "d1", file_name = "A.dwg" });
            dbExporter.AddModel_drawing(new model_drawing { _id = "d2", file_name = "B.dwg" });
            dbExporter.AddModel_drawing_rvtid(new model_drawing_rvtid { rvt_id = "r1", tekla_guid = "g1" });
            dbExporter.AddModel_drawing_rvtid(new model_drawing_rvtid { rvt_id = "r2", tekla_guid = "g2" });

            // Mode 0 writes both gathered lists, and the call returns true.
            Assert.True(dbExporter.CommitDb_drawing(0));

            var db = SqliteConnection.instance(file).sqlDb;
            // Rows are sorted before comparing, since the order of rows in the table is not part
            // of the check.
            Assert.Equal(new[] { "A.dwg", "B.dwg" }, db.Table<model_drawing>().OrderBy(d => d._id).ToList().Select(d => d.file_name).ToArray());
            Assert.Equal(new[] { "g1", "g2" }, db.Table<model_drawing_rvtid>().OrderBy(d => d.rvt_id).ToList().Select(d => d.tekla_guid).ToArray());
            // Destroy disposes the shared connection; the next instance opens a new one.
            dbExporter.Destroy();
            // After Destroy, a different file path still gives a working connection, and Add
            // returns true.
            Assert.True(SqliteConnection.instance(Path.Combine(Sample.NewFolder(), "2.sqlite")).Add(new model_drawing { _id = "d3" }));
            // Clears the singleton, so the next test's instance call opens its own file.
            SqliteConnection.destroy();
        }

        [Fact]
        public void CommitDb_drawing_InModeOneKeepsTheDrawingsAndReplacesTheIds()
        {
            string file = Path.Combine(Sample.NewFolder(), "1.sqlite");
            SqliteConnection.instance(file);
            var first = new DbExporter();
            first.InitDrawing();
            first.AddModel_drawing(new model_drawing { _id = "d1" });
            first.AddModel_drawing_rvtid(new model_drawing_rvtid { rvt_id = "r1" });
            first.CommitDb_drawing(0);
            var second = new DbExporter();
            second.InitDrawing();
            second.AddModel_drawing(new model_drawing { _id = "d9" });
            second.AddModel_drawing_rvtid(new model_drawing_rvtid { rvt_id = "r9" });

            // Mode 1 on the same file leaves the drawing table with d1 and no d9, while the rvtid
            // table loses r1 and holds only r9.
            second.CommitDb_drawing(1);

            var db = SqliteConnection.instance(file).sqlDb;
            Assert.Equal(new[] { "d1" }, db.Table<model_drawing>().ToList().Select(d => d._id).ToArray());
            Assert.Equal(new[] { "r9" }, db.Table<model_drawing_rvtid>().ToList().Select(d => d.rvt_id).ToArray());
            SqliteConnection.destroy();
        }
    }
}
