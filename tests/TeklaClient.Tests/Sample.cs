using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tekla.Structures.Model;
using TeklaClient;
using TeklaClient.Entry;
using Xunit;

// The exporters share process-wide state (the SQLite singleton, the log configuration).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeklaClient.Tests
{
    /// <summary>
    /// The sample model of stubs/ opened as the program opens it, and a fresh working folder.
    /// </summary>
    internal static class Sample
    {
        public static Model OpenModel()
        {
            Environment.SetEnvironmentVariable("TEKLA_MODEL", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleModel.json"));
            return new Model();
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "teklaclient-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static EntryParameter NewParameter()
        {
            return Program.CreateEntryParameter(NewFolder(), OpenModel());
        }

        public static HashSet<ModelObject> Selected()
        {
            return new HashSet<ModelObject>(OpenModel().GetModelObjectSelector().GetSelectedObjects().Cast<ModelObject>());
        }

        public static ModelObject Object(int id)
        {
            return OpenModel().GetModelObjectSelector().GetObjectsByFilter(new ContentFilter()).Cast<ModelObject>().First(o => o.Identifier.ID == id);
        }

        /// <summary>
        /// Runs the OBJ export and waits for its finish message.
        /// </summary>
        public static string RunObjExport(EntryParameter entryParameter)
        {
            var exporter = new Exporter { entryParameter = entryParameter };
            string message = null;
            var finished = new ManualResetEvent(false);
            exporter.ValueChanged += (sender, e) => { message = e.Message; finished.Set(); };
            Assert.True(exporter.Export());
            Assert.True(finished.WaitOne(30000));
            return message;
        }
    }
}
