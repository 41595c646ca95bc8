/*
 * Runs one export of the model open in the host into a working folder. CreateEntryParameter builds
 * a single EntryParameter from config.json and the model, and Main hands that same object to the
 * OBJ exporter, to Exporter_DB and to ExportTree, so the counts those steps gather are printed
 * from it. The OBJ export reports through its ValueChanged event, and Main blocks until that event
 * fires. The selection is read once, after the OBJ export, and feeds both database steps.
 * Grid.json is written only when the config asks for grids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tekla.Structures.Model;
using TeklaClient.Attribute;
using TeklaClient.Entry;
using TeklaClient.Grid;

namespace TeklaClient
{
    /// <summary>
    /// Exports the model open in the host into the working folder given as the only argument.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any argument count other than one prints the usage and ends with exit code 1 before
            // the model is opened.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: TeklaClient.exe <working folder>");
                return 1;
            }
            var model = new Model();
            var entryParameter = CreateEntryParameter(args[0], model);
            LogHelper.Info("export of " + entryParameter.RmodelName + " into " + entryParameter.RworkingFolder);

            var exporter = new Exporter { entryParameter = entryParameter };
            var finished = new ManualResetEvent(false);
            // The first event releases the wait below. Later events still print, but they set an
            // event that is already set.
            exporter.ValueChanged += (sender, e) => { Console.WriteLine("OBJ: " + e.Message); finished.Set(); };
            exporter.Export();
            // Main goes no further until the OBJ exporter raises ValueChanged at least once.
            finished.WaitOne();

            // The HashSet drops repeated objects, so each selected object is handed on once.
            var selected = new HashSet<ModelObject>(model.GetModelObjectSelector().GetSelectedObjects().Cast<ModelObject>());
            new Exporter_DB().Export(selected, entryParameter);
            Console.WriteLine("entries: " + entryParameter.aEntryItem.Count + ", exportNum: " + entryParameter.exportState.exportNum);

            Console.WriteLine("database: " + ExportTree(selected, entryParameter));

            // isGrid is the config's zGrid, and any non-zero value turns the grid export on.
            if (entryParameter.isGrid != 0)
            {
                // Grids come from the objects a plain ContentFilter yields, not from the
                // selection.
                var grids = new HashSet<ModelObject>(model.GetModelObjectSelector().GetObjectsByFilter(new ContentFilter()).Cast<ModelObject>().Where(o => o is Tekla.Structures.Model.Grid));
                new ExportGrid { units = 1000, outPath = Path.Combine(entryParameter.RworkingFolder, "Grid.json"), locationPoint = new List<double> { 0, 0, 0, 0, 0, 0, 0, 0, 1, 0 } }.CollectGrids(grids);
            }
            LogHelper.Info("export of " + entryParameter.RmodelName + " done");
            return 0;
        }

        /// <summary>
        /// The run's settings: the working folder's config.json (defaults when it is missing) and
        /// the model's name.
        /// </summary>
        public static EntryParameter CreateEntryParameter(string workingFolder, Model model)
        {
            // Made absolute first, so RworkingFolder and every path built from it do not depend on
            // the current directory.
            workingFolder = Path.GetFullPath(workingFolder);
            // A null from GetConfigModel, such as for a missing file, falls back to a default
            // Config.
            var config = ConfigTools.ConfigTools.GetConfigModel(Path.Combine(workingFolder, "config.json")) ?? new ConfigTools.Config();
            // RmodelName keeps the text before the model name's first dot, so "Bridge.db1" gives
            // "Bridge".
            var entryParameter = new EntryParameter
            {
                RworkingFolder = workingFolder,
                RmodelName = model.GetInfo().ModelName.Split('.')[0],
                maximumLimit = 10000000,
                vertexNormal = config.vertexNormal,
                isExportLines = config.isExportLines,
                drawing = config.drawing,
                isGrid = config.zGrid
            };
            entryParameter.currPath = Path.Combine(workingFolder, "SDD_Model", "assembly");
            // CreateDirectory does nothing when SDD_Model already exists.
            Directory.CreateDirectory(Path.Combine(workingFolder, "SDD_Model"));
            return entryParameter;
        }

        /// <summary>
        /// Stores the tree and properties of the exported objects, each part under its assembly,
        /// in the database file it returns.
        /// </summary>
        public static string ExportTree(IEnumerable<ModelObject> selected, EntryParameter entryParameter)
        {
            var dbExporter = new DbExporter { languageType = entryParameter.languageType };
            // When InitDb fails nothing is written, and Main prints "database: " with nothing
            // after it.
            if (!dbExporter.InitDb(entryParameter.RmodelName, entryParameter.RworkingFolder, entryParameter.doMode, 0, entryParameter.languageType))
                return null;
            var assemblies = new HashSet<Assembly>();
            foreach (var modelObject in selected)
            {
                // Only the kinds DbExporter takes are handed on, and each assembly once.
                if (!(modelObject is Assembly || modelObject is Part || modelObject is BoltGroup || modelObject is Reinforcement || modelObject is RebarSet)
                    || modelObject is Assembly && !assemblies.Add((Assembly)modelObject))
                    continue;
                // A selected part's assembly is written before the part, and the part then gets
                // the assembly's ID as its parent. Selected assemblies and those reached through
                // parts share one set, so each assembly is written only once.
                var assembly = modelObject is Part ? modelObject.GetAssembly() : null;
                if (assembly != null && assemblies.Add(assembly))
                    dbExporter.GetTreeDateAndAttrs(1, assembly, null);
                // The dynamic cast picks the GetTreeDateAndAttrs overload by the object's runtime
                // type.
                dbExporter.GetTreeDateAndAttrs(1, (dynamic)modelObject, assembly == null ? null : assembly.Identifier.ID.ToString());
            }
            // The property rows are gathered by tasks, which the property commit waits for.
            dbExporter.CommitDb_tree(0);
            dbExporter.CommitDb_tree(1);
            // Destroy follows both commits.
            dbExporter.Destroy();
            // The returned path is built from the model name, not read back from the exporter.
            return Path.Combine(entryParameter.RworkingFolder, entryParameter.RmodelName + ".sqlite");
        }
    }
}
